/*
 * Drives the first tutorial dashboard screen. InitDashboard must supply the user before Unity
 * calls Start, which fills the header from that user, shows the overlay and first dialog line, and
 * wires the buttons. Clicking the chat box steps the dialog once to reveal the match button, whose
 * click raises onDashboard1EventHandler to move to the next tutorial screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TGScript1 : MonoBehaviour
{

	[SerializeField] private GameObject TutorialOverlay;
	[SerializeField] private Button m_FriendlyMatch;
	[SerializeField] private Text m_Chatbox;
	[SerializeField] private Image m_Thumbnail;
	[SerializeField] private Text m_Cash;
	[SerializeField] private Text m_Coin;
	[SerializeField] private Text m_LVL;
	[SerializeField] private GameObject TouchPointer;
	[SerializeField] private Button m_Skip;

	/// <summary>
	/// Starts as an empty delegate, so raising it with no subscriber does not throw a null
	/// reference.
	/// </summary>
	public event UnityAction<TutorialScreen.TutorialScreens,bool> onDashboard1EventHandler = delegate {} ;

	private HTUser m_User;
	private string[] DialogText = new string[] {"Welcome to AskFootball. " +
	"I'm the referee, and I will guide you through this tutorial.",
	"To begin playing we need to first create a match by " +
	"pressing on the button highlighted above."};

	private int DialogCounter;
	private bool DialogToggle = true;

	private void Start()
	{
		m_Chatbox.text = DialogText[DialogCounter];

        TutorialOverlay.SetActive(true);
		m_FriendlyMatch.onClick.AddListener(delegate
		{ 	
			onDashboard1EventHandler (TutorialScreen.TutorialScreens.QuickMatch1, true); 
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK, false);
		});
		m_FriendlyMatch.gameObject.SetActive (false);

		m_Skip.onClick.AddListener(delegate{
			onDashboard1EventHandler(TutorialScreen.TutorialScreens.AllState, false);
			// Skip raises two events in order: AllState with false, then SkipTutorial with true.
			onDashboard1EventHandler(TutorialScreen.TutorialScreens.SkipTutorial, true);});


		m_Chatbox.GetComponent<Button> ().onClick.AddListener (delegate {
			SetDialogText ();
		});
		PELLAVEL.Extension.CanvasExtension.LoadImage (m_Thumbnail, this, m_User.ThumbnailURL, null);
		m_Coin.text = "" + m_User.Coin;
		m_Cash.text = "" + m_User.Cash;
		m_LVL.text = "LVL " + m_User.Level;
	}

	private void SetDialogText()
	{
		if(this.DialogToggle)
			DialogCounter++;

		m_Chatbox.text = this.DialogText [this.DialogCounter];
		switch(this.DialogCounter)
		{
		case 1:
			TouchPointer.SetActive (false);
			m_FriendlyMatch.gameObject.SetActive (true);
			m_FriendlyMatch.interactable = true;
			this.DialogToggle = false;
			break;
		}
	}

	public void InitDashboard(HTUser User)
	{
		m_User = User;
	}
}
