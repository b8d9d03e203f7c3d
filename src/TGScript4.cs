/*
 * Runs the category-selection tutorial step. A two-line dialog advances on chatbox taps, and the
 * second line hides the touch pointer and reveals the category button. Clicking that button plays
 * a click sound, clears all screens and shows Question1 through the event. The header shows the
 * user's team name and thumbnail, so InitDashboard must be called before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PELLAVEL.Extension;

public class TGScript4 : MonoBehaviour {

    [SerializeField] private GameObject TutorialOverlay;
    [SerializeField] private GameObject m_DialogBox;
    [SerializeField] private Text m_Chatbox;
    [SerializeField] private Button m_CategorySelect;
    [SerializeField] private Image m_Thumbnail;
    [SerializeField] private Text m_PlayerName;
    [SerializeField] private GameObject TouchPointer;

    private HTUser m_User;

    /// <summary>
    /// The empty delegate keeps the event callable with no subscribers.
    /// </summary>
    public event UnityAction<TutorialScreen.TutorialScreens, bool> onCategorySelectionHandler = delegate {
    };

    private bool DialogToggle = true;
    private int DialogCounter = 0;
    private string[] DialogText = new string[] {
        "Here you can select a [CATEGORY] for your question.",
        "For now just select [JERSEY]. This should be an easy one."
    };

    private void Awake()
    {
        //Assign the current active camera
        this.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    void Start () {
        m_Chatbox.text = DialogText[DialogCounter];

        TutorialOverlay.SetActive(true);

        m_PlayerName.text = m_User.TeamName;
        m_Thumbnail.LoadImage(this, m_User.ThumbnailURL);

        m_CategorySelect.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
            onCategorySelectionHandler(TutorialScreen.TutorialScreens.AllState, false);
            onCategorySelectionHandler(TutorialScreen.TutorialScreens.Question1, true);
        });

        // Hidden until the dialog reaches index 1.
        m_CategorySelect.gameObject.SetActive(false);

        m_Chatbox.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetDialogText();
        });
    }

    private void SetDialogText()
    {
        // Counting stops at index 1, the last entry, so further taps repeat that line and never
        // index past the array.
        if(DialogToggle)
        {
            DialogCounter++;
        }

        m_Chatbox.text = DialogText[DialogCounter];

        switch (DialogCounter)
        {
            case 1:
                TouchPointer.SetActive(false);
                m_CategorySelect.gameObject.SetActive(true);
                DialogToggle = false;
            break;
        }
    }

    /// <summary>
    /// Stores the user that Start reads; call it before the component starts.
    /// </summary>
    public void InitDashboard(HTUser User)
    {
        m_User = User;
    }
}
