/*
 * Runs the spin-wheel tutorial step. Each chatbox tap advances an eleven-line dialog and swaps
 * highlight overlays over the wheel and its quadrants; at index 8 the dialog hides and the Spin
 * button appears. Spinning tweens the wheel to an angle inside an Attack sector while a coroutine
 * scrambles the clock every frame. When the tween ends, the dialog returns at index 9 with the
 * clock fixed at 45:00. Tapping on to 11 hides the overlay and plays the loaded attack animation,
 * whose stop event clears all screens and shows CategorySelection. InitDashboard has to run before
 * Start, which reads the user's team name and thumbnail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PELLAVEL.Extension;
using UnityEngine.Events;

public class TGScript3 : MonoBehaviour {

    private const int ANGLE_OFFSET = 8;
    /// <summary>
    /// Length of the spin tween in seconds, as passed to DORotate.
    /// </summary>
    private const int SPINDURATION = 6;

    [SerializeField] private GameObject TutorialOverlay;
    [SerializeField] private GameObject WheelSpin;
    [SerializeField] private GameObject m_DialogBox;
    [SerializeField] private Button m_Spin;
    [SerializeField] private Text m_Chatbox;
    [SerializeField] private Image m_Thumbnail;
    [SerializeField] private Text m_PlayerName;
    [SerializeField] private Text m_TimerHour;
    [SerializeField] private Text m_TimerMinute;
    [SerializeField] private GameObject m_MainWheelOverlay;
    [SerializeField] private GameObject m_WheelOverlay;
    [SerializeField] private GameObject m_AttackQuad;
    [SerializeField] private GameObject m_PenaltyQuad;
    [SerializeField] private GameObject m_DivingQuad;
    [SerializeField] private GameObject m_OffsideQuad;
    [SerializeField] private GameObject m_FreekickQuad;
    [SerializeField] private GameObject m_TimerPanel;
    [SerializeField] private GameObject TouchPointer;

    private float m_ResultAngle = 0;
    private int m_Duration = 0;

    private Tween m_Tween;
    private Coroutine timerRoutine;
    private HTUser m_User;

    public event UnityAction<TutorialScreen.TutorialScreens, bool> onWheelSpinHandler = delegate {
    };

    private GAFAnimation gafWheelAnim;

    private bool DialogToggle = true;
    private int DialogCounter = 0;
    private string[] DialogText = new string[] {
        "Here is the spin wheel that will decide the match action.",
        "Each wheel quadrant results in a different action that may affect your gameplay.",
        "[ATTACK]\nAllows you to attack your opponent.",
        "[OFFSIDE]\nYou will lose your turn.",
        "[FREE KICK]\nGives you additional time [5 seconds] to attack your opponent.",
        "[DIVING]\nReduces the time [-5 seconds] to attack your opponent.",
        "[PENALTY]\nGuarantees you to score during your attack when you answer correctly.",
        "Now to proceed, tap on this dialog, and click on the [SPIN] button.",
        "[N/A]",
        "The clock indicates the match time when the action happened.",
        "Congratulations, you got [ATTACK]! We shall now move on to the category selection. Tap to continue."
    };

    public enum SpinCode { Attack, Offside, Freekick, Penalty, Diving }

    private void Awake()
    {
        //Assign the current active camera
        this.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    void Start () {
        m_MainWheelOverlay.SetActive(false);
        m_WheelOverlay.SetActive(false);
        m_AttackQuad.SetActive(false);
        m_PenaltyQuad.SetActive(false);
        m_DivingQuad.SetActive(false);
        m_OffsideQuad.SetActive(false);
        m_FreekickQuad.SetActive(false);
        m_TimerPanel.SetActive(false);

        // The attack animation is loaded and subscribed to up front, so case 11 only has to show
        // it.
        gafWheelAnim = new GAFAnimation(Camera.main, this);
        gafWheelAnim.GAFAnimationEventHandler += onGAFAnimationEventHandler;
        gafWheelAnim.LoadAnimation(true, GAFAnimation.AnimationTypes.ATTACK);

        // m_User is only set by InitDashboard, which must therefore run before Start.
        m_PlayerName.text = m_User.TeamName;
        m_Thumbnail.LoadImage(this, m_User.ThumbnailURL);

        m_Chatbox.text = DialogText[DialogCounter];

        TutorialOverlay.SetActive(true);

        WheelSpin.SetActive(true);

        m_Spin.onClick.AddListener(() =>
        {
            // Hiding the button at once keeps a second click from starting another spin while the
            // tween runs.
            m_Spin.gameObject.SetActive(false);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
            AnimateWheelspin();
        });

        m_Spin.gameObject.SetActive(false);

        m_DialogBox.SetActive(true);

        m_Chatbox.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetDialogText();
        });
    }

    private void SetDialogText()
    {
        if(DialogToggle)
        {
            DialogCounter++;
        }

        // Index 8 leaves the previous line in place while the dialog box is hidden. Index 11 is
        // one past the last index (10). Both therefore skip the text update.
        if(DialogCounter != 8 && DialogCounter != 11)
        {
            m_Chatbox.text = DialogText[DialogCounter];
        }

        // Each case hides the previous highlight and shows the next, so the quadrants appear one
        // at a time in dialog order: Attack, Offside, Free Kick, Diving, Penalty.
        switch (DialogCounter)
        {
            case 1:
                m_MainWheelOverlay.SetActive(true);
            break;
            case 2:
                m_MainWheelOverlay.SetActive(false);
                m_WheelOverlay.SetActive(true);
                m_AttackQuad.SetActive(true);
            break;
            case 3:
                m_AttackQuad.SetActive(false);
                m_OffsideQuad.SetActive(true);
                break;
            case 4:
                m_OffsideQuad.SetActive(false);
                m_FreekickQuad.SetActive(true);
                break;
            case 5:
                m_FreekickQuad.SetActive(false);
                m_DivingQuad.SetActive(true);
                break;
            case 6:
                m_DivingQuad.SetActive(false);
                m_PenaltyQuad.SetActive(true);
                break;
            case 7:
                m_PenaltyQuad.SetActive(false);
                m_WheelOverlay.SetActive(false);
                m_MainWheelOverlay.SetActive(true);
                break;
            case 8:
                // Counting stops here, and only the spin's completion turns it back on, so the
                // dialog cannot move past 8 before the wheel has spun.
                DialogToggle = false;
                m_DialogBox.SetActive(false);
                m_Spin.gameObject.SetActive(true);
            break;
            case 9:
                m_TimerPanel.SetActive(true);
            break;
            case 11:
                // Counting stops for good at 11; from here the GAF animation's stop event moves
                // the tutorial on.
                DialogToggle = false;
                TutorialOverlay.gameObject.SetActive(false);
                gafWheelAnim.ShowAnimation();
            break;
        }
    }

    private void AnimateWheelspin()
    {
        InitRotationSector(SpinCode.Attack);

        // FastBeyond360 lets the rotation run past 360 degrees, so the added 2520 degrees become
        // seven full revolutions before the wheel settles.
        m_Tween = WheelSpin.transform.DORotate(new Vector3(0, 0, m_ResultAngle), SPINDURATION, RotateMode.FastBeyond360);

        timerRoutine = StartCoroutine(TimeRandomizer());

        MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.WHEEL_SPIN, true);

        // The clock coroutine is stopped before 45:00 is written; otherwise its next frame would
        // overwrite the fixed time.
        m_Tween.OnComplete(() =>
        {
            StopCoroutine(timerRoutine);
            MediaManager.Instance.StopAllSoundFX();

            m_DialogBox.SetActive(true);

            // Case 8 switched counting off; turning it back on lets SetDialogText advance to 9,
            // which shows the timer panel.
            DialogToggle = true;
            SetDialogText();
            m_TimerHour.text = "45";
            m_TimerMinute.text = "00";

            Debug.Log("CURRENT COUNTER: " + DialogCounter);
        });
    }

    /// <summary>
    /// Code to determine the wheel results
    /// </summary>
    public void InitRotationSector(SpinCode sc)
    {
        float angle = 0;

        // Random.Range with integers excludes its upper bound, so each sector yields whole
        // degrees; for example, Offside gives 8 to 52. Attack has two sectors 180 degrees apart
        // and picks one of them at random.
        switch(sc)
        {
            case SpinCode.Offside:
                angle = Random.Range(8, 53);
                break;
            case SpinCode.Attack:
                int i = Random.Range(0, 2);

                if (i == 0)
                {
                    angle = Random.Range(69, 113);
                }
                else
                {
                    angle = Random.Range(249, 293);
                }
                break;
            case SpinCode.Penalty:
                angle = Random.Range(129, 173);
                break;
            case SpinCode.Diving:
                angle = Random.Range(189, 233);
                break;
            case SpinCode.Freekick:
                angle = Random.Range(309, 353);
                break;
        }

        m_ResultAngle = angle;
        // 2520 is seven full turns of 360. For example, a pick of 260 becomes 2780, which comes to
        // rest at 260 degrees.
        m_ResultAngle += 2520.0f; //For the animation
    }

    //Simulator for match time
    private IEnumerator TimeRandomizer()
    {
        // Yielding null writes a new random hour (0–23) and minute (0–59) every frame, zero-padded
        // to two digits, until OnComplete stops the coroutine.
        while(true)
        {
            int _hour = Random.Range(0, 24);
            int _minute = Random.Range(0, 60);

            if(_hour < 10)
            {
                m_TimerHour.text = "0" + _hour;
            }
            else
            {
                m_TimerHour.text = "" + _hour;
            }

            if (_minute < 10)
            {
                m_TimerMinute.text = "0" + _minute;
            }
            else
            {
                m_TimerMinute.text = "" + _minute;
            }

            yield return null;
        }

        
    }

    public void InitDashboard(HTUser User)
    {
        m_User = User;
    }

    private void onGAFAnimationEventHandler(object sender, GAFAnimationEvent e)
    {
        switch (e.EventType)
        {
            // The animation is torn down and unsubscribed before the switch is raised. AllState
            // false is raised before CategorySelection true, the same hide-then-show order the
            // other steps use.
            case GAFAnimationEvent.EventTypes.ANIMATION_STOP:
                gafWheelAnim.StopAnimation();
                gafWheelAnim.RemoveAllAnimation();
                gafWheelAnim.GAFAnimationEventHandler -= onGAFAnimationEventHandler;
                gafWheelAnim = null;
                onWheelSpinHandler(TutorialScreen.TutorialScreens.AllState, false);
                onWheelSpinHandler(TutorialScreen.TutorialScreens.CategorySelection, true);
            break;
        }
    }
}
