/*
 * Runs the dashboard tutorial step that follows the first question. Start fills cash, coins, level
 * and thumbnail from the user set by InitDashboard, so that call must come first. Start also
 * launches a coroutine that counts a twelve-hour expiry down once per second. Chatbox taps walk a
 * twelve-line dialog: the real match card replaces the dummy, then the navigation buttons are
 * highlighted one by one. At index 10 the card switches to a defend state and the expiry restarts.
 * At 11 the Defend button is wired to stop the countdown, clear all screens and show Question2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PELLAVEL.Extension;

public class TGScript6 : MonoBehaviour {

    [SerializeField] private GameObject TutorialOverlay;
    [SerializeField] private GameObject m_DialogBox;
    [SerializeField] private Text m_Chatbox;
    [SerializeField] private GameObject m_BDefend;
    [SerializeField] private GameObject m_BWaiting;
    [SerializeField] private Text m_CardMessage;
    [SerializeField] private Text m_ScoreText;
    [SerializeField] private Text m_ExpiryTime;
    [SerializeField] private GameObject m_CardLayout;
    [SerializeField] private GameObject m_CardLayoutDummy;
    [SerializeField] private GameObject m_NavigationalMenu;
    [SerializeField] private GameObject m_Active;
    [SerializeField] private GameObject m_Pending;
    [SerializeField] private GameObject m_Leaderboard;
    [SerializeField] private GameObject m_Tournament;
    [SerializeField] private GameObject m_Store;
    [SerializeField] private Image m_Thumbnail;

    [SerializeField] private Text m_Cash;
    [SerializeField] private Text m_Coin;
    [SerializeField] private Text m_LVL;

    [SerializeField] private GameObject TouchPointer;

    private HTUser m_User;

    private Coroutine m_TimeSimulator;

    /// <summary>
    /// The empty delegate lets the event be raised with no subscribers.
    /// </summary>
    public event UnityAction<TutorialScreen.TutorialScreens, bool> onDashboard2EventHandler = delegate {
    };

    private bool DialogToggle = true;
    private int DialogCounter = 0;
    private string[] DialogText = new string[] {
        "After finishing your match turn, you will return to the dashboard to wait for your turn.",
        "You can see that you are now on [WAITING] status from the match card above.",
        "While you are waiting for your opponent. Let me explain the features on your dashboard.",
        "Highlighted below, are the main navigational controls.",
        "[ACTIVE MATCHES]\nShows you a list of matches that are currently ongoing.",
        "[PENDING MATCHES]\nShows you a list of pending challenges for you to accept.",
        "[LEADERBOARD]\nDisplays your current standings as well as the current leaders.",
        "[TOURNAMENT]\nShows you a list of tournaments you may enrol in.",
        "[STORE]\nThis is where you buy COINS, CASH, and even REFILLS for your stamina bars.",
        "[STORE]\nThis will give you the advantage for you to beat your opponents.",
        "Now that we have gone through the navigation menu, notice that your opponent is done with his turn.",
        "Uh-oh, it looks like he is about to score. Quickly, [DEFEND] now!"
    };

    private void Awake()
    {
        //Assign the current active camera
        this.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    // Use this for initialization
    void Start () {
        m_Chatbox.text = DialogText[DialogCounter];

        TutorialOverlay.SetActive(true);

        // The card stays hidden until index 1, when it replaces the dummy card.
        m_CardLayout.SetActive(false);

        m_Chatbox.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetDialogText();
        });

        // Concatenating with an empty string turns the values into text.
        m_Cash.text = "" + m_User.Cash;
        m_Coin.text = "" + m_User.Coin;
        m_LVL.text = "LVL " + m_User.Level;

        m_Thumbnail.LoadImage(this, m_User.ThumbnailURL);

        // This is the card's starting message; case 10 replaces it when the opponent's shot comes
        // in.
        m_CardMessage.text = "Your shot is on target, opponent to defend";

        // The handle is kept so the countdown can be stopped at index 10 and by the Defend button.
        m_TimeSimulator = StartCoroutine(ExpiryTimerSim());
    }

    private void SetDialogText()
    {
        if (DialogToggle)
        {
            DialogCounter++;
        }

        m_Chatbox.text = DialogText[DialogCounter];

        switch (DialogCounter)
        {
            case 1:
                m_CardLayout.SetActive(true);
                m_CardLayoutDummy.SetActive(false);
                break;
            // Index 2 has no case, so the card stays as set at 1 until the navigation menu lights
            // up at 3.
            case 3:
                m_NavigationalMenu.SetActive(true);
            break;
            case 4:
                m_Active.SetActive(true);
                m_NavigationalMenu.SetActive(false);
            break;
            case 5:
                m_Active.SetActive(false);
                m_Pending.SetActive(true);
            break;
            case 6:
                m_Pending.SetActive(false);
                m_Leaderboard.SetActive(true);
            break;
            case 7:
                m_Leaderboard.SetActive(false);
                m_Tournament.SetActive(true);
            break;
            // The store highlight stays through index 9, which has no case, so it covers the
            // store's second line.
            case 8:
                m_Tournament.SetActive(false);
                m_Store.SetActive(true);
            break;
            case 10:
                m_Store.SetActive(false);
                m_BDefend.SetActive(true);
                m_CardMessage.text = "Opponent shot on target, DEFEND NOW";
                m_ScoreText.text = "PLAY 1-0";
                // Stopping the old countdown before starting a new one leaves only one coroutine
                // writing the text. The new one starts again from twelve hours.
                StopCoroutine(m_TimeSimulator);
                m_TimeSimulator = StartCoroutine(ExpiryTimerSim());
            break;
            // Counting freezes at 11, the last index. Each further tap on 11 replaces the Defend
            // listener, so one click raises the switch once.
            case 11:
                DialogToggle = false;
                TouchPointer.SetActive(false);
                m_BDefend.GetComponent<Button>().onClick.RemoveAllListeners();
                m_BDefend.GetComponent<Button>().onClick.AddListener(() =>
                {
                    MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
                    // Stops the countdown so it no longer writes the expiry label after the switch
                    // is raised.
                    if(m_TimeSimulator != null)
                    {
                        StopCoroutine(m_TimeSimulator);
                    }
                    // Hide everything first, then show Question2.
                    onDashboard2EventHandler(TutorialScreen.TutorialScreens.AllState, false);
                    onDashboard2EventHandler(TutorialScreen.TutorialScreens.Question2, true);
                });
            break;
        }
    }

    public void InitDashboard(HTUser User)
    {
        m_User = User;
    }

    private IEnumerator ExpiryTimerSim()
    {
        // 12 * 60 * 60 = 43200 seconds. Each pass shows the value, waits a second, then subtracts
        // one, so the first label shows the full twelve hours.
        int expTime = 12 * 60 * 60;
        while (true)
        {
            m_ExpiryTime.text = "EXPIRING: " + GenericExtension.SecondsToHours(expTime);
            yield return new WaitForSeconds(1.0f);
            expTime--;
        }
    }
}
