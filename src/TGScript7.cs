using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Last tutorial step. Tapping the chat box steps through four dialog lines: the second tap reveals
/// the question, and the third hides the pointer, shows the answer button and freezes the dialog.
/// The answer opens a response panel, whose Continue plays a penalty-fail GAF animation. When that
/// animation stops, it is torn down and onQuestion2EventHandler reports the tutorial's end.
/// </summary>
public class TGScript7 : MonoBehaviour 
{

	[SerializeField]
	private GameObject TutorialOverlay;  //Overlay object for first tutorial pop-up

	[SerializeField]
	private GameObject m_DialogBox;

	[SerializeField]
	private Text m_Chatbox;

	[SerializeField]
	private Button m_Answer;


	/// <summary>
	/// Question Panel 2 Objects
	/// </summary>
	[SerializeField]
	private GameObject m_Question;

	[SerializeField]
	private GameObject m_ResponsePanel;

	[SerializeField]
	private Button m_Continue;
	
	[SerializeField]
	private GameObject TouchPointer;

	private GAFAnimation gafResponseAnim;

	/// <summary>
	/// Cleared at the last line, so further taps redraw it instead of running past the end of
	/// DialogText.
	/// </summary>
	private bool DialogToggle = true;

	private string[] DialogText = {"This is the final part of the tutorial. [DEFEND] against your opponent.", 
		                       "It is now your turn to answer the question to prevent your opponent from scoring.", 
		                       "This looks like a tough one. So, let me help you out again.", 
		                       "Select the correct answer to conclude this tutorial."};

	/// <summary>
	/// Index into DialogText. It goes 0, 1, 2, 3 with taps and never exceeds 3.
	/// </summary>
	private int DialogCounter = 0;

	private void Awake()
	{
		gameObject.GetComponent<Canvas>().worldCamera = Camera.main;
	}


	// Use this for initialization
	void Start () 
	{
		m_Chatbox.text = DialogText[DialogCounter];

		TutorialOverlay.SetActive(true);
				

			//Instantiate GAF Animation
		gafResponseAnim = new GAFAnimation(Camera.main, this);
		
		//Add event listener to GAF animation
		gafResponseAnim.GAFAnimationEventHandler += onGAFAnimationEventHandler;

		//Load the animation
		
		gafResponseAnim.LoadAnimation(true, GAFAnimation.AnimationTypes.PENALTY_FAIL);

		m_Answer.onClick.AddListener(() => 
		{
			m_ResponsePanel.SetActive(true);
			TutorialOverlay.gameObject.SetActive(false);
		});
		
		m_Answer.gameObject.SetActive(false);			

		m_Continue.onClick.AddListener(() => 
		{
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			m_ResponsePanel.SetActive(false);
			gafResponseAnim.ShowAnimation();
			
		});

		//Activate and Deactivate Panel
		m_Question.SetActive(false);

		m_Chatbox.GetComponent<Button>().onClick.AddListener(delegate{SetDialogText();});
	}
	
	private void SetDialogText()
	{
		if(DialogToggle)
		{DialogCounter ++;}
		m_Chatbox.text = DialogText[DialogCounter];

		switch (DialogCounter)
		{
			case 2:
			m_Question.SetActive(true);
			break;
			
		case 3:
			DialogToggle = false;
			TouchPointer.SetActive(false);
			m_Answer.gameObject.SetActive(true);
			break;
		}
	}	

	#region GAF Animation Event Handling

	private void onGAFAnimationEventHandler(System.Object sender, GAFAnimationEvent e)
	{
		switch (e.EventType) 
		{
		case GAFAnimationEvent.EventTypes.ANIMATION_START:
			break;
		case GAFAnimationEvent.EventTypes.ANIMATION_STOP:
			gafResponseAnim.StopAnimation();
			gafResponseAnim.RemoveAllAnimation();
			
			// Detaching the handler and dropping the animation stops a second stop event from
			// running this cleanup again.
			gafResponseAnim.GAFAnimationEventHandler -= onGAFAnimationEventHandler;
			gafResponseAnim = null;
			
			// EndTutorial is raised as true before AllState is raised as false.
			onQuestion2EventHandler(TutorialScreen.TutorialScreens.EndTutorial, true);
			onQuestion2EventHandler (TutorialScreen.TutorialScreens.AllState, false);

			break;
		}

		}
	#endregion

		/// <summary>
		/// The empty default delegate lets the event be raised with no subscribers.
		/// </summary>
		public event UnityAction<TutorialScreen.TutorialScreens, bool> onQuestion2EventHandler = delegate{};
	}
