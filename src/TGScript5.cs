/*
 * Runs the first-question tutorial step. Chatbox taps walk a fourteen-line dialog that shows and
 * hides the countdown timer, the tricks panel and each trick in turn, and then the question. At
 * index 13 counting stops and the answer button appears. Answering opens the response panel and
 * hides the overlay. Continue then closes the panel and plays the attack-success animation loaded
 * in Start. When that animation stops, listeners are told to clear all screens and show
 * Dashboard2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TGScript5 : MonoBehaviour {

    [SerializeField] private GameObject TutorialOverlay;
    [SerializeField] private GameObject m_DialogBox;
    [SerializeField] private Text m_Chatbox;
    [SerializeField] private Button m_Answer;
    [SerializeField] private GameObject m_CountdownTimer;
    [SerializeField] private GameObject m_Cheats;
    [SerializeField] private GameObject m_Skip;
    [SerializeField] private GameObject m_Fifty;
    [SerializeField] private GameObject m_Time;
    [SerializeField] private GameObject m_Powershot;
    [SerializeField] private GameObject m_Question;
    [SerializeField] private GameObject m_ResponsePanel;
    [SerializeField] private Button m_Continue;
    [SerializeField] private GameObject TouchPointer;

    private GAFAnimation gafResponseAnim;

    /// <summary>
    /// Starts as an empty delegate, so raising it with no subscribers is harmless.
    /// </summary>
    public event UnityAction<TutorialScreen.TutorialScreens, bool> onQuestion1EventHandler = delegate {
    };

    private bool DialogToggle = true;
    private int DialogCounter = 0;
    private string[] DialogText = new string[] {
        "This is where the real game starts. However before we begin, let me introduce some important elements that may help you.",
        "Let us start with the countdown timer.",
        "The countdown timer determines how much time you have, to answer a question. If the timer reaches [0] your time is up.",
        "This will result in you losing the round, so, try to answer the question before the timer reaches [0].",
        "For the convenience of this tutorial, we will disable the timer.",
        "Next we have the [TRICKS].",
        "There are 4 types of tricks that you can use if you find that the question is too difficult.",
        "[SKIP]\nAllows you to skip the current question, and try another.",
        "[50:50]\nEliminates [2] incorrect answers. Making it easier for you to find the answer.",
        "[TIME]\nGives you an additional [5] seconds to answer the question.",
        "[POWERSHOT]\nThis is a special trick. You should only use this when you are confident in the answer.",
        "[POWERSHOT]\nUsing POWERSHOT will force your opponent to defend by answering [2] questions.",
        "That being said, for now we will disable the tricks because you don't have enough coins to spend yet.",
        "Since this is your first time, I will help you out with the question. Pick the correct answer to progress."
    };

    private void Awake()
    {
        //Assign the current active camera
        this.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    // Use this for initialization
    void Start () {
        // The handler is subscribed before loading, so the stop event reaches it once Continue
        // shows the animation.
        gafResponseAnim = new GAFAnimation(Camera.main, this);
        gafResponseAnim.GAFAnimationEventHandler += onGAFAnimationEventHandler;
        gafResponseAnim.LoadAnimation(true, GAFAnimation.AnimationTypes.ATTACK_SUCCESS);

        m_Chatbox.text = DialogText[DialogCounter];

        TutorialOverlay.SetActive(true);

        // The question, response panel and timer start hidden. The dialog reveals the timer at
        // index 2 and the question at 12; Answer reveals the response panel.
        m_Question.SetActive(false);
        m_ResponsePanel.SetActive(false);
        m_CountdownTimer.SetActive(false);

        m_Continue.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
            m_ResponsePanel.SetActive(false);
            TutorialOverlay.gameObject.SetActive(false);
            gafResponseAnim.ShowAnimation();
            
        });

        // Any click on the answer button counts as the right answer here; it only opens the
        // response panel.
        m_Answer.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
            m_ResponsePanel.SetActive(true);
            TutorialOverlay.SetActive(false);
        });
        // Kept hidden until dialog index 13.
        m_Answer.gameObject.SetActive(false);

        m_Cheats.gameObject.SetActive(false);

        m_Chatbox.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetDialogText();
        });
    }

    private void SetDialogText()
    {
        if (DialogToggle)
        {
            DialogCounter++;
        }

        // The counter freezes at 13, the last index, so taps after that repeat the final line and
        // case 13.
        m_Chatbox.text = DialogText[DialogCounter];

        switch (DialogCounter)
        {
            // The timer is shown for indices 2 and 3 and hidden again at 4.
            case 2:
                m_CountdownTimer.SetActive(true);
            break;
            case 4:
                m_CountdownTimer.SetActive(false);
            break;
            case 6:
                m_Cheats.SetActive(true);
            break;
            // At 7 the other three tricks are turned off, leaving Skip as the only trick still
            // showing on the panel opened at 6. Cases 8 to 10 then move the highlight to 50:50,
            // Time and Powershot.
            case 7:
                m_Fifty.SetActive(false);
                m_Powershot.SetActive(false);
                m_Time.SetActive(false);
                break;
            case 8:
                m_Skip.SetActive(false);
                m_Fifty.SetActive(true);
                break;
            case 9:
                m_Fifty.SetActive(false);
                m_Time.SetActive(true);
                break;
            // Index 11 has no case, so Powershot stays shown for its second line.
            case 10:
                m_Time.SetActive(false);
                m_Powershot.SetActive(true);
                break;
            // The tricks are hidden and the question appears while the line about disabling tricks
            // is shown.
            case 12:
                m_Cheats.SetActive(false);
                m_Question.SetActive(true);
            break;
            case 13:
                TouchPointer.SetActive(false);
                DialogToggle = false;
                m_Answer.gameObject.SetActive(true);
            break;
        }
    }

    private void onGAFAnimationEventHandler(object sender, GAFAnimationEvent e)
    {
        switch (e.EventType)
        {
            // Tears down and unsubscribes the animation first, then hides all screens before
            // showing Dashboard2.
            case GAFAnimationEvent.EventTypes.ANIMATION_STOP:
                gafResponseAnim.StopAnimation();
                gafResponseAnim.RemoveAllAnimation();
                gafResponseAnim.GAFAnimationEventHandler -= onGAFAnimationEventHandler;
                gafResponseAnim = null;
                onQuestion1EventHandler(TutorialScreen.TutorialScreens.AllState, false);
                onQuestion1EventHandler(TutorialScreen.TutorialScreens.Dashboard2, true);
            break;
        }
    }
}
