/*
 * Spins an event wheel so that it lands on a chosen outcome. A caller sets the duration with
 * SetSpinDuration and the target with InitRotationSector, then calls SpinWheel. SpinWheel tweens
 * the wheel, plays a looping spin sound and flickers random time digits every frame until the
 * tween completes, then stops both and raises FinishedWheelSpinHandler. The spin button hides
 * itself when clicked and raises SpinClickHandler, and ShowUI brings it back.
 */
using System;
using System.Collections;
using DG.Tweening;
using PELLAVEL.Extension;
using UnityEngine;
using UnityEngine.UI;

public class MovingWheelPanel : MonoBehaviour
{
    #region Unity Inspector variables
    
    [SerializeField]
    private Rigidbody2D[] QuadrantColliders;
    
    [SerializeField]
    private Rigidbody2D NeedleCollider;
    
    [SerializeField]
    private GEAnim m_Animation;
    
    [SerializeField]
    private Transform WheelSpin;
    
    [SerializeField]
    private AnimationCurve[] animCurve;
    
    [SerializeField]
    private Text m_TimerHour;
    
    [SerializeField]
    private Text m_TimerMinute;
    
    [SerializeField]
    private Button m_BSpin;
    
    #endregion
    
    #region Logic Variables
    
    private delegate void FunctionLoader();
    
    private const int ANGLE_OFFSET = 8;
    
    private float m_ResultAngle;
    
    private int m_Duration;
    
    private Tween m_Tween;
    
    private Coroutine timerRoutine;
    
    private FunctionLoader m_functionLoad;
    
    public enum SpinCode
    {
        Attack,
        Offside,
        Freekick,
        Penalty,
        Diving,
    }
    
    public event Action FinishedWheelSpinHandler, SpinClickHandler;
    
    #endregion
    
    // Use this for initialization
    void Start()
    {
        m_BSpin.onClick.AddListener(delegate ()
        {
            // Hiding the button before raising SpinClickHandler stops a second tap from starting
            // another spin.
            m_BSpin.gameObject.SetActive(false);
            SpinClickHandler();
        });
    }
    

    public void SetSpinDuration(int _Duration)
    {
        m_Duration = _Duration;
    }

    public void SetLapsed(int _lapsedTime)
    {
        // The 00 format pads to two digits, so 5 shows as 05; minutes are fixed at 00.
        m_TimerHour.text = string.Format("{0:00}", _lapsedTime);
        m_TimerMinute.text = "00";
    }

    public void InitRotationSector(SpinCode sc)
    {
        // Picks a random landing angle inside the sector for sc. Unity's integer Random.Range
        // excludes its upper bound, so Offside lands in 8 to 52, and each sector spans 44 degrees.
        float angle = 0;
        switch (sc)
        {
                case SpinCode.Offside:
                    angle = UnityEngine.Random.Range(8, 53);
                    break;
                case SpinCode.Attack:
                    // Attack owns two opposite sectors: Range(0, 2) yields 0 or 1, which chooses
                    // 69 to 112 or 249 to 292 with equal odds.
                    int randomSelect = UnityEngine.Random.Range(0,2);
                    if (randomSelect==0) {
                        angle = UnityEngine.Random.Range(69, 113);
                    }else{
                        angle = UnityEngine.Random.Range(249, 293);
                    }
                    break;
                case SpinCode.Penalty:
                    angle = UnityEngine.Random.Range(129, 173);
                    break;
                case SpinCode.Diving:
                    angle = UnityEngine.Random.Range(189, 233);
                    break;
                case SpinCode.Freekick:
                    angle = UnityEngine.Random.Range(309, 353);
                    break;
        }
        m_ResultAngle = angle;
        // Adding 2520, which is seven full turns, makes the wheel spin before it settles: a
        // Penalty angle of 150 becomes 2670 and still comes to rest at 150 degrees.
        m_ResultAngle += 2520;
    }

    public void SpinWheel()
    {
        // Range(0, 1) on integers yields only 0, so the first case runs: a plain tween with
        // DOTween's default ease.
        int randomAnim = UnityEngine.Random.Range(0, 1);
        switch (randomAnim)
        {
                case 0:
                    m_Tween = WheelSpin.DORotate(new Vector3(0, 0, m_ResultAngle), m_Duration, RotateMode.FastBeyond360);
                    break;
                case 1:
                    m_Tween = WheelSpin.DORotate(new Vector3(0, 0, m_ResultAngle), m_Duration, RotateMode.FastBeyond360);
                    m_Tween.SetEase(animCurve[0]);
                    break;
                case 2:
                    m_Tween = WheelSpin.DORotate(new Vector3(0, 0, m_ResultAngle), m_Duration, RotateMode.FastBeyond360);
                    m_Tween.SetEase(animCurve[1]);
                    break;
                case 3:
                    // This case turns the wheel the opposite way by negating the angle.
                    m_Tween = WheelSpin.DORotate(new Vector3(0, 0, -m_ResultAngle), m_Duration, RotateMode.FastBeyond360);
                    m_Tween.SetEase(animCurve[2]);
                    break;
                case 4:
                    break;
        }
        // The digit flicker and the looping sound run for the whole tween, and the completion
        // callback below stops both.
        timerRoutine = StartCoroutine(TimeRandomizer());
        MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.WHEEL_SPIN, true);

        m_Tween.OnComplete(() =>
                           {
                                StopCoroutine(timerRoutine);
                                FinishedWheelSpinHandler();
                                MediaManager.Instance.StopAllSoundFX();
                           });
    }
    
    IEnumerator TimeRandomizer()
    {
        // Every frame shows a random hour from 0 to 23 and a random minute from 0 to 59, with
        // single digits padded by a leading zero, so 7 shows as 07.
        while (true)
        {
            int _hour = UnityEngine.Random.Range(0, 24);
            int _minute = UnityEngine.Random.Range(0, 60);
            if (_hour < 10)
            {
                m_TimerHour.text = "0" + _hour;
            }
            else
                m_TimerHour.text = string.Empty + _hour;
            
            if (_minute < 10)
            {
                m_TimerMinute.text = "0" + _minute;
            }
            else
                m_TimerMinute.text = string.Empty + _minute;
            
            yield return null;
        }
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
        // The spin button and its parent are reactivated because a click or RemoveSpinBtn leaves
        // the button hidden.
        m_BSpin.gameObject.SetActive(true);
        m_BSpin.transform.parent.gameObject.SetActive(true);
        m_Animation.MoveIn();
    }
        
    public void RemoveUI()
    {
        m_Animation.MoveOut();
        StartCoroutine(m_Animation.AnimationComplete(() => {
            gameObject.SetActive(false);
            gameObject.transform.localPosition = m_Animation.m_MoveOriginal;
        }));
    }

    public void RemoveSpinBtn() {
        m_BSpin.gameObject.SetActive(false);
    }
}
