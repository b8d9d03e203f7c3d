/*
 * Shows a respin offer with its coin cost and a countdown ring. InitRespin resets the button
 * listeners, slides the panel in and, once the move-in ends, starts TimerHandler. TimerHandler
 * counts whole seconds in timerCounter and fills m_Spinner within each second. RespinUpdate
 * supplies the countdown text, and RemoveUI stops the timer before sliding out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class RespinPanel : MonoBehaviour
{
    #region Unity Inspector variables
    
    [SerializeField]
    private GEAnim m_Animation;
    
    [SerializeField]
    public Button m_BRespin, m_BContinue;
    
    [SerializeField]
    private Text m_Txt_countdown;
    
    [SerializeField]
    private Image m_Spinner;
    
    [SerializeField]
    private Text m_RespinCoin;
    
    private Coroutine countdown_routine;
    
    #endregion

    #region Logic Variable
    
    private float currentTime, startTime;
    
    private int timerCounter;
    
    public int COUNTDOWN_CONT =10;
    
    private bool timerState = true;
    
    public event Action OnRespinClick, OnContinueClick;
    
    // Use this for initialization
    void Start()
    {
        m_Txt_countdown.text = string.Empty;
    }

    #endregion
    
    #region Class Method

    /// <summary>
    /// Each call replaces the listeners of an earlier showing, and both clicks remove all
    /// listeners, so a fresh set is needed each time the panel is shown.
    /// </summary>
    public void InitRespin(int _respinCoin, bool canRespin)
    {
        RemoveButtonListener();
        gameObject.SetActive(true);
        m_Animation.MoveIn();
        // canRespin only hides the respin button; continue stays available.
        m_BRespin.gameObject.SetActive(canRespin);
        m_RespinCoin.text = _respinCoin.ToString();

        startTime = Time.time;
        m_BRespin.onClick.AddListener(delegate ()
        {
            RemoveButtonListener();
            OnRespinClick();
            // Stopping the countdown on respin freezes the ring where it was.
            if (countdown_routine != null)
            {
                StopCoroutine(countdown_routine);
            }
            m_BRespin.gameObject.SetActive(false);
        });

        m_BContinue.onClick.AddListener(delegate ()
        {
            RemoveButtonListener();
            OnContinueClick();
        });

        StartCoroutine(m_Animation.AnimationComplete(() => 
        {
            startTime = Time.time;
            countdown_routine = StartCoroutine(TimerHandler());
        }));
    }

    private void RemoveButtonListener(){
        m_BRespin.onClick.RemoveAllListeners();
        m_BContinue.onClick.RemoveAllListeners();
    }

    IEnumerator TimerHandler()
    {
        // Polls about every 0.01 s. Each time 0.99 s or more has passed since startTime,
        // timerCounter goes up and startTime restarts, so the ring fills from 0 to about 1 once
        // per second. Filling runs only while timerCounter is between 1 and COUNTDOWN_CONT, so
        // nothing is drawn during the first second after a start or a ResetTimer.
        while (true)
        {
            currentTime = Time.time;
            yield return new WaitForSeconds(0.01f);
            
            if (timerCounter <= COUNTDOWN_CONT && timerCounter != 0)
            {
                m_Spinner.fillAmount = currentTime - startTime;
            }
            if (currentTime - startTime >= 0.99f)
            {
                timerCounter++;
                startTime = Time.time;
            }
        }
    }

    public void RespinUpdate(int _time)
    {
        m_Txt_countdown.text = string.Empty + _time;        
    }

    public void ResetTimer()
    {
        // Setting timerCounter to 0 pauses ring filling until the next whole second has elapsed.
        timerCounter = 0;
    }

    public bool TimerCheck()
    {
        return timerState;
    }


    #endregion

    public void RemoveUI()
    {
        if (countdown_routine != null) {
            StopCoroutine(countdown_routine);
        }
        m_Animation.MoveOut();
        StartCoroutine(m_Animation.AnimationComplete(() => {
            gameObject.SetActive(false);
        }));

    }
}
