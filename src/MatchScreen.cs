/*
 * Runs one turn of a quiz football match on screen: the wheel spin, the respin offer, the category
 * pick, the quiz question, and the popup that reports the answer. Clicks on the child panels and
 * the ends of animations become MatchScreenEventArgs raised through OnScreenEventUpdate. The
 * controller that listens then drives the screen back through UpdateScreen, UpdateQuizScreen,
 * UpdateCheat, ShowAnswerResponse and RespinTimeup. The methods share matchDetail, quiz,
 * respinCount, two coroutine handles and three flags, and those flags decide what closing the
 * answer popup does. Start must run before any of this, because it wires every listener. User must
 * be set before ShowAnswerResponse, which reads the coin balance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Serialization;
using DG.Tweening;


/// <summary>
/// The explicit IMatchScreen.gameObject property at the end of the class exposes this component's
/// GameObject through the interface.
/// </summary>
public class MatchScreen : MainParent, IMatchScreen
{
	/// <summary>
	/// UpdateScreen only acts on OpenWheel and Category; passed Quiz, it just resets the panels.
	/// UpdateQuizScreen takes this type but never reads it.
	/// </summary>
	public enum MatchScreenType
	{
		OpenWheel = 0x0,
		Category,
		Quiz,
	}

	/// <summary>
	/// This is the only outlet from the screen to its controller. The event type says what
	/// happened, and the args carry the match or quiz the controller should act on.
	/// </summary>
	public  event EventHandler<MatchScreenEventArgs> OnScreenEventUpdate;
	private HTScreen[] screens;
	private HTScreen currentScreen;
	/// <summary>
	/// Sets the auto-close countdown of the answer popup. Traced through popupResponse: the counter
	/// goes 1 to 5, showing "Continue 5" down to "Continue 1" one second apart, and at 6 the popup
	/// exits, about five seconds after opening.
	/// </summary>
	private const int COUNTDOWN_CONT = 6;

	[SerializeField]
	private Camera m_MainCamera;
	[SerializeField]
	private MatchWheelPanel m_MatchWheelPanel;
	[SerializeField]
	private MatchCatagoryPanel m_MatchCatagoryPanel;
	[SerializeField]
	private RespinPanel m_RespinPanel;
	[SerializeField]
	private MatchDetailsPanel m_MatchDetailsPanel;
	[SerializeField]
	private MatchQuestionPanel m_MatchQuestionPanel;
	[SerializeField]
	private MovingWheelPanel m_MovingWheelPanel;
	[SerializeField]
	private GameObject m_SpinWheelPanel;
	[SerializeField]
	private GameObject m_GameScenePanel;
	[SerializeField]
	private GameObject m_RespondPanel;
	[SerializeField]
	private GameObject m_RespondPopupPanel;
	[SerializeField]
	private Text m_RespondMessage;
	[SerializeField]
	private Button m_RespondButton;
	[SerializeField]
	private Button m_BSecondChance;
	[SerializeField]
	private Text m_TSecondChance;	
	[SerializeField]
	private GameObject m_MatchLoading;
	
	[SerializeField]
	private GameObject m_PopupMessage;
	[SerializeField]
	private Button m_PopupMessageButton;
	[SerializeField]
	private Text m_PopupMessageTitle;
	[SerializeField]
	private Text m_PopupMessageText;
	    
    /// <summary>
    /// UpdateCheat takes FiftyFifty, Powershot and ExtraTime back from the controller to apply
    /// their results; the other values only travel outward.
    /// </summary>
    public enum MatchScreenEventType
    {
		Spin,
		Respin,
		SpinContinue,
		ShowCategory,
		CategorySelect,
		SelectAnswer,
		FiftyFifty,
		ExtraTime,
		Powershot,
		Skip,
		SecondChance,
		SkipSecondChance,
		ExitScreen,	
		ExitSpinWheel,
		ShowPowerShotQuestion,
    }
    
	
	private HTMatch matchDetail;
	/// <summary>
	/// Counts respins used in the current wheel turn. Zero means a respin may still be offered.
	/// UpdateScreen(Category) and the offside paths set it back to zero.
	/// </summary>
	private int respinCount = 0;
	/// <summary>
	/// Holds the checkRespinTimer coroutine. UnlockAction stops it before starting a new one, and
	/// ShowTournamentMessage stops it.
	/// </summary>
	private Coroutine continueRoutine;
	/// <summary>
	/// Holds the latest quiz from UpdateQuizScreen or ShowAnswerResponse. showPopup reads its
	/// second-chance price, the second-chance click sends it, and exitMatchScreen uses it to choose
	/// the animation.
	/// </summary>
	private HTQuiz quiz;
	private HTUser user;
	private GATracker gaTracker = GATracker.Instance;

	//GAF
	private GAFAnimation gafWheelAnim;
	private GAFAnimation gafResponseAnim;
	/// <summary>
	/// These are chosen in exitMatchScreen from the spin code and the player's role, then loaded
	/// and shown right away.
	/// </summary>
	private GAFAnimation.AnimationTypes correctAnimType;
	private GAFAnimation.AnimationTypes wrongAnimType;
	
	/// <summary>
	/// Holds the popupResponse countdown coroutine. Each new popup, the second-chance click,
	/// UpdateQuizScreen and ShowTournamentMessage stop it.
	/// </summary>
	private Coroutine routineHandler;
	private int timerCounter;
	
	private GameObject goAnim;

	/// <summary>
	/// True when the last wrong answer could still buy a second chance. exitMatchScreen clears it
	/// and shows the final message once instead of moving on.
	/// </summary>
	private bool hasSecondChance;
	/// <summary>
	/// Becomes true the first time exitMatchScreen proceeds, so only the first close of an answer's
	/// popup sends SkipSecondChance. UpdateQuizScreen resets it for the next question.
	/// </summary>
	private bool skipSecondChanceSent;
	/// <summary>
	/// Marks the popup as the power-shot notice. showPopup clears it, so UpdateCheat must set it
	/// after calling showPopup.
	/// </summary>
	private bool powerShotNotice;

	#region Initial Process

    /// <summary>
    /// Also passes the user to the details panel. ShowAnswerResponse compares the second-chance
    /// price against this user's Coin.
    /// </summary>
    public HTUser User
	{
		set
		{
			this.user = value;
			this.m_MatchDetailsPanel.User = value;
		}
	}
	/// <summary>
	/// Can only be read from inside the class. It picks the attacker or defender branch in
	/// responseMessage and exitMatchScreen.
	/// </summary>
	public bool IsAttacker
    {
		private get;
		set;
    }
	public HTMatch MatchDetail
    {
		get
		{
			return matchDetail;
		}
		set
		{
			this.matchDetail = value;
		}
    }
	
    /// <summary>
    /// Wires every panel and button listener once, after the base class start-up. Each listener
    /// either raises an event or runs a local step.
    /// </summary>
    public override void Start ()
    {
		base.Start();
		this.m_RespondPanel.SetActive(false);
        m_PopupMessage.SetActive(false);
		// The tournament message popup closes the screen through ExitScreen.
		m_PopupMessageButton.onClick.AddListener(() => 
	    {
	       OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ExitScreen));
	    });
		
		// A wheel animation is made here so the first spin has one to load; the spin-finished
		// handler replaces it after it is torn down.
		this.gafWheelAnim = new GAFAnimation(Camera.main, this);
		this.gafWheelAnim.GAFAnimationEventHandler += this.onGAFWheelAnimationEventHandler;
		
		// Pressing Continue on the respin panel is handled like the respin window timing out.
		this.m_RespinPanel.OnContinueClick += () => 
	    {
			this.RespinTimeup();
	    };

		// Incrementing respinCount here means the next spin hides the respin button. When that
		// spin ends, InitRespin is given false and UnlockAction is not started. Trace: the first
		// finish at count 0 offers a respin and starts the timer watch; after a respin the count
		// is 1, so neither happens.
		this.m_RespinPanel.OnRespinClick += () =>
	    {
			gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Wheelspin, GATracker.EventLabel.Wheelspin_Respin, "touch", 0);
			this.respinCount++;
			this.m_RespinPanel.ResetTimer();
			this.m_RespinPanel.RemoveUI();
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.Respin, this.matchDetail));
	    };
		
		m_MatchCatagoryPanel.OnCatagoryClick += (int _categoryId) => 
	    {			
			// The category is sent as the string form of its id.
			this.matchDetail.CategoryID = _categoryId.ToString();
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.CategorySelect, this.matchDetail));		
	    };
		
		
		m_MatchQuestionPanel.OnOptionClick += (HTQuiz _quiz) =>
	    {
	      OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.SelectAnswer, _quiz));
	    };
	    
		// Each cheat handler writes its CheatCode onto the quiz before raising, so the controller
		// can tell which cheat was used. The results return through UpdateCheat.
		m_MatchQuestionPanel.OnExtraTimeClick+= (HTQuiz _quiz) =>
	    {
			gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Quiz, GATracker.EventLabel.Question_Trick_Add_Time, "touch", 0);
			_quiz.CheatCode = HTQuiz.CheatCodeType.EXTEND;
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ExtraTime, _quiz));
	    };
	    
		m_MatchQuestionPanel.OnFiftyfiftyClick += (HTQuiz _quiz) =>
	    {
			gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Quiz, GATracker.EventLabel.Question_Trick_Fifty, "touch", 0);
			_quiz.CheatCode = HTQuiz.CheatCodeType.HALF;
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.FiftyFifty, _quiz));
	    };
	    
		m_MatchQuestionPanel.OnPowerShotClick += (HTQuiz _quiz) =>
	    {
			gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Quiz, GATracker.EventLabel.Question_Trick_Powershot, "touch", 0);
			_quiz.CheatCode = HTQuiz.CheatCodeType.POWER;
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.Powershot, _quiz));
	    };
	    
		m_MatchQuestionPanel.OnSkipClick += (HTQuiz _quiz) =>
	    {
			gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Quiz, GATracker.EventLabel.Question_Trick_Skip, "touch", 0);
			_quiz.CheatCode = HTQuiz.CheatCodeType.SKIP;
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.Skip, _quiz));
	    };
	    
		// The panel is hidden first. SkipSecondChance goes out only on the first close of this
		// answer's popup and never for the power-shot notice; exitMatchScreen then decides what
		// follows.
		m_RespondButton.onClick.AddListener(()=>
			{
				this.m_RespondPanel.SetActive(false);
				if(!skipSecondChanceSent && !powerShotNotice)
				    OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.SkipSecondChance));
				exitMatchScreen();
			}
		);
		
		// Stopping the countdown keeps the popup from auto-exiting while the controller handles
		// the second chance for the stored quiz.
		m_BSecondChance.onClick.AddListener(()=> 
			{
				gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Quiz, GATracker.EventLabel.Question_Secondchance, "touch", 0);
				this.m_RespondPanel.SetActive(false);
				if (routineHandler!=null)
				    StopCoroutine(routineHandler);
				OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.SecondChance, quiz));
			}
		);

		
		
		this.m_MovingWheelPanel.SpinClickHandler += this.onSpinClickHandler;
		// Runs when the wheel stops. The respin is offered only if none was used and the match
		// allows it, and the wheel animation is only loaded here; RespinTimeup shows it.
		this.m_MovingWheelPanel.FinishedWheelSpinHandler += () =>
		{
			this.m_RespinPanel.InitRespin(this.matchDetail.RespinPrice, this.respinCount==0 && this.matchDetail.CanRespin);
			this.m_MovingWheelPanel.SetLapsed(this.matchDetail.ScreenLapsedTime);
			if(respinCount ==0)
				UnlockAction();
			// The wheel animation is dropped once it has stopped, so a later spin on this screen
			// gets a new one.
			if(this.gafWheelAnim == null)
			{
				this.gafWheelAnim = new GAFAnimation(Camera.main, this);
				this.gafWheelAnim.GAFAnimationEventHandler += this.onGAFWheelAnimationEventHandler;
			}
			// Spin codes with no case here, such as FIXED, load no animation.
			switch(this.matchDetail.SpinCode)
			{
				case HTMatch.SpinEvent.ATTACK:
					
					gafWheelAnim.LoadAnimation(this.matchDetail.IsHost, GAFAnimation.AnimationTypes.ATTACK);
					
					break;
				case HTMatch.SpinEvent.DIVING:
					
					gafWheelAnim.LoadAnimation(this.matchDetail.IsHost, GAFAnimation.AnimationTypes.DIVING);
					
					break;
				case HTMatch.SpinEvent.PENALTY:
					
					gafWheelAnim.LoadAnimation(this.matchDetail.IsHost, GAFAnimation.AnimationTypes.PENALTY);
				
					break;
				case HTMatch.SpinEvent.OFFSIDE:
					
					gafWheelAnim.LoadAnimation(this.matchDetail.IsHost, GAFAnimation.AnimationTypes.OFFSIDE);
			
					break;
				case HTMatch.SpinEvent.FREEKICK:
					
					gafWheelAnim.LoadAnimation(this.matchDetail.IsHost, GAFAnimation.AnimationTypes.FREEKICK);
				
					break;
			}
		};
    }
	
	
	/// <summary>
	/// A tap or Escape skips a playing animation through the same stop handlers as its natural end.
	/// Those handlers null the field, so a held Escape does not repeat the stop.
	/// </summary>
	private void Update()
	{
		if(Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Escape))
		{
			if(gafWheelAnim!=null && 
				gafWheelAnim.CurrentMovieClip != null &&
				gafWheelAnim.CurrentMovieClip.isPlaying())
			{
				wheelAnimStopHandler();	
			}
			if(gafResponseAnim!=null && 
				gafResponseAnim.CurrentMovieClip != null && 
				gafResponseAnim.CurrentMovieClip.isPlaying())
			{
				gafResponseStopHandler();
			}
		}
	}
	
	
	private void onGAFWheelAnimationEventHandler(object sender, GAFAnimationEvent e)
	{
		switch(e.EventType)
		{
		case GAFAnimationEvent.EventTypes.ANIMATION_STOP:
			wheelAnimStopHandler();
			break;
		}
	}
	
	
	/// <summary>
	/// Tears down the wheel animation and moves the turn on. It runs on the animation's natural
	/// stop or on a tap from Update.
	/// </summary>
	private void wheelAnimStopHandler()
	{
		gafWheelAnim.StopAnimation();
		gafWheelAnim.RemoveAllAnimation();
		gafWheelAnim.GAFAnimationEventHandler -= this.onGAFWheelAnimationEventHandler;
		gafWheelAnim = null;
		// Offside ends the turn without a category or quiz, the same rule MatchScreenHandler
		// applies, so the next wheel may again offer a respin.
		if(matchDetail.SpinCode == HTMatch.SpinEvent.OFFSIDE)
		{
			this.respinCount = 0;
			OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ExitSpinWheel));
		} else
		{
        	// Any code other than offside goes on to the category pick.
        	OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ShowCategory, this.matchDetail));	
		}
	}

	/// <summary>
	/// Shows the loader in place of the game panel. UpdateScreen and UpdateQuizScreen hide it
	/// again.
	/// </summary>
	public void LoadMatchScreen()
	{
		m_MatchLoading.SetActive(true);
		m_GameScenePanel.gameObject.SetActive(false);
	}
	
	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Ends the respin window: it tells the controller to continue, removes whichever wheel and
	/// respin panels are still showing, and plays the loaded wheel animation if it has not played
	/// yet.
	/// </summary>
	public void RespinTimeup()
	{
		//Is timeout
		OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.SpinContinue, this.matchDetail));
		if(this.m_MovingWheelPanel.gameObject.activeSelf)
		this.m_MovingWheelPanel.RemoveUI();
		if(this.m_RespinPanel.gameObject.activeSelf)
		this.m_RespinPanel.RemoveUI();
		if(!this.gafWheelAnim.Played)
		this.gafWheelAnim.ShowAnimation();
	}
	
	/// <summary>
	/// Passes the server time straight to the respin panel's own countdown.
	/// </summary>
	public void RespinCountdown(int _serverTime)
	{
		this.m_RespinPanel.RespinUpdate(_serverTime);
	}
	

	/// <summary>
	/// A null title or message keeps the text already in the popup. Both coroutines are stopped so
	/// neither the respin watch nor the answer countdown acts behind the popup. Exceptions are only
	/// logged.
	/// </summary>
	public void ShowTournamentMessage(string title = null, string message = null)
	{
		try
		{	
			if(title != null) {
				this.m_PopupMessageTitle.text = title;
			}
			
			if(message != null) {
				this.m_PopupMessageText.text = message;
			}
			
			this.m_PopupMessage.SetActive(true);
			
			if (continueRoutine != null)
				StopCoroutine (continueRoutine);
				
			if (routineHandler != null)
				StopCoroutine (routineHandler);
		}
		catch(Exception e)
		{
			Debug.Log(e.StackTrace);
		}
	}

	/// <summary>
	/// Every call first resets the view to the match details panel alone and stores the match, then
	/// opens the part that _type asks for.
	/// </summary>
	public void UpdateScreen(MatchScreenType _type, HTMatch _match)
	{
		if(m_MatchLoading.activeSelf)
			m_MatchLoading.SetActive(false);
		
		this.matchDetail = _match;
		this.gameObject.SetActive(true);
		m_GameScenePanel.SetActive(true);
		this.m_MatchDetailsPanel.Match = this.matchDetail;
		this.m_MatchDetailsPanel.gameObject.SetActive(true);
		this.m_MatchQuestionPanel.gameObject.SetActive(false);
		m_SpinWheelPanel.SetActive(false);
		this.m_MatchCatagoryPanel.gameObject.SetActive(false);

		switch(_type)
		{	
		case MatchScreenType.OpenWheel:
			gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Wheelspin);
			m_SpinWheelPanel.SetActive(true);
			// FIXED shows the wheel waiting for a spin click. Any other code lands the wheel on
			// that code's sector and spins at once.
			if(this.matchDetail.SpinCode == HTMatch.SpinEvent.FIXED)
			{
				this.m_MatchDetailsPanel.InitMatchDetails();
				
				this.m_RespinPanel.gameObject.SetActive(false);
				this.m_MovingWheelPanel.ShowUI();
			} else
			{
				// The duration and the target sector must be set before SpinWheel starts the spin.
				this.m_MovingWheelPanel.SetSpinDuration(this.matchDetail.WheelSpinDuration);
				switch(this.matchDetail.SpinCode)
				{
				case HTMatch.SpinEvent.ATTACK:
					this.m_MovingWheelPanel.InitRotationSector(MovingWheelPanel.SpinCode.Attack);
					break;
				case HTMatch.SpinEvent.DIVING:
					this.m_MovingWheelPanel.InitRotationSector(MovingWheelPanel.SpinCode.Diving);
					break;
				case HTMatch.SpinEvent.PENALTY:
					this.m_MovingWheelPanel.InitRotationSector(MovingWheelPanel.SpinCode.Penalty);
					break;
				case HTMatch.SpinEvent.OFFSIDE:
					this.m_MovingWheelPanel.InitRotationSector(MovingWheelPanel.SpinCode.Offside);
					break;
				case HTMatch.SpinEvent.FREEKICK:
					this.m_MovingWheelPanel.InitRotationSector(MovingWheelPanel.SpinCode.Freekick);
					break;
				}
				this.m_MovingWheelPanel.SpinWheel();
			}
			break;
		case MatchScreenType.Category:
			gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Category);
			this.m_MatchDetailsPanel.InitMatchDetails();
			// A category pick starts a new turn, so the respin count goes back to zero.
			this.respinCount =0;
			this.m_MatchCatagoryPanel.gameObject.SetActive(true);
			this.m_MatchCatagoryPanel.ShowPanel(_match.QuestionCategories);
			break;
		}
	}


	void onGAFAnimationEventHandler(object sender, GAFAnimationEvent e)
	{

		switch(e.EventType)
		{
		case GAFAnimationEvent.EventTypes.ANIMATION_STOP:
			gafResponseStopHandler();
			break;
		}
	}

	/// <summary>
	/// Ends the response animation, unsubscribing first, and closes the screen with the quiz
	/// attached.
	/// </summary>
	void gafResponseStopHandler()
	{
		gafResponseAnim.GAFAnimationEventHandler -= this.onGAFAnimationEventHandler;
		gafResponseAnim.StopAnimation();
		gafResponseAnim.RemoveAllAnimation();
		gafResponseAnim = null;

		OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ExitScreen, quiz));
	}
	#endregion
	
	
	#region Quiz Process

	/// <summary>
	/// Shows the question with the game panel hidden. Any countdown left from the previous answer
	/// popup is stopped, and the skip flag is reset so this question's popup sends SkipSecondChance
	/// on its first close.
	/// </summary>
	public void UpdateQuizScreen(MatchScreenType _type, HTQuiz _quiz)
	{
		gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Quiz);
		
		if(m_MatchLoading.activeSelf)
			m_MatchLoading.SetActive(false);
		
		this.quiz = _quiz;
		this.gameObject.SetActive(true);
		m_GameScenePanel.SetActive(false);
		this.m_RespondPanel.SetActive(false);
		this.m_MatchQuestionPanel.ShowPanel(_quiz, this.user);
		
		if (routineHandler!=null) 
		{ 
			StopCoroutine (routineHandler); 
			routineHandler = null;
		}
        skipSecondChanceSent = false;
	}
	
	/// <summary>
	/// Applies a cheat result from the controller. FiftyFifty removes the eliminated answers,
	/// ExtraTime extends the timer, and Powershot shows a notice. Skip has no case here.
	/// </summary>
	public void UpdateCheat(MatchScreenEventType _type, HTQuiz _quiz)
	{
		switch(_type)
		{
		case MatchScreenEventType.FiftyFifty:
			this.m_MatchQuestionPanel.RemoveAnswer(_quiz.CheatEliminate);
			break;
		case MatchScreenEventType.Powershot:
			// The notice has no second-chance button, and closing it only hides it. showPopup
			// reads quiz.SecondChancePrice, so quiz must already be set.
			showPopup("you have use power shot", false);
			powerShotNotice = true;
			break;
		case MatchScreenEventType.ExtraTime:
			this.m_MatchQuestionPanel.ExtendTime(_quiz.CheatExtend, _quiz.TimeAllowed);
			break;
		}
	}
	
	public void UpdateQuestionTimeAllow(HTQuiz _quiz)
	{
		this.m_MatchQuestionPanel.UpdateTimer(_quiz.TimeAllowed);
	}
	/// <summary>
	/// Only logs the second-chance countdown; no UI changes.
	/// </summary>
	public void UpdateSecondChanceTimeAllow(HTQuiz _quiz)
	{
		Debug.Log("Second Chance Countdown: " + _quiz.TimeAllowedSecondChance);
	}

	public void SecondChanceDisable()
	{
		m_BSecondChance.gameObject.SetActive(false);
	}

	#endregion

	#region Action Process
	
	/// <summary>
	/// Removing the spin button first keeps the wheel from being spun twice. The respin button
	/// stays visible only while no respin was used.
	/// </summary>
	private void onSpinClickHandler()
	{
		m_MovingWheelPanel.RemoveSpinBtn();
		this.m_RespinPanel.m_BRespin.gameObject.SetActive(respinCount==0);
		OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.Spin, this.matchDetail));
		gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Wheelspin, GATracker.EventLabel.Wheelspin_Spin, "touch", 0);
	}
	
	/// <summary>
	/// Restarts the watch on the respin panel's timer. When the timer stops, MatchScreenHandler
	/// acts on the current spin code.
	/// </summary>
	void UnlockAction()
	{
		if(continueRoutine != null)
		{
			StopCoroutine(continueRoutine);
		}
		
		continueRoutine = StartCoroutine(checkRespinTimer(this.m_RespinPanel,
		                                           ()=>
		                                           {
			MatchScreenHandler(this.matchDetail.SpinCode);
		    	}));
	}
	
	/// <summary>
	/// Any code but offside just clears the wheel and respin panels, and no event is raised.
	/// </summary>
	void MatchScreenHandler(HTMatch.SpinEvent action)
	{
		switch(action)
		{
			case HTMatch.SpinEvent.OFFSIDE:
				this.respinCount = 0;
				OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ExitSpinWheel));
			break;
			default:
				m_MovingWheelPanel.RemoveUI();
				m_RespinPanel.RemoveUI();
				break;
		}
	}
	#endregion
	#region Result Process
	
	/// <summary>
	/// A second chance is open only when the answer is wrong, none was used yet, and the parsed
	/// price is within the user's coins. Example: price "30" with 20 coins gives false. The button
	/// still shows, because the answer is wrong and no second chance was used, but it cannot be
	/// clicked, and the message is the final one.
	/// </summary>
	public void ShowAnswerResponse(HTQuiz _quiz)
	{
	    quiz = _quiz;
	    hasSecondChance = !_quiz.AnswerCorrect && quiz.SecondChance == 0 && int.Parse(quiz.SecondChancePrice) <= user.Coin;
	    showPopup(responseMessage(_quiz.AnswerCorrect, hasSecondChance), !_quiz.AnswerCorrect && _quiz.SecondChance == 0, hasSecondChance);
	}

	/// <summary>
	/// This overload never offers a second chance. showPopup and responseMessage still read the
	/// stored quiz field.
	/// </summary>
	public void ShowAnswerResponse(bool _answerCorrect)
	{
		showPopup(responseMessage(_answerCorrect, false), !_answerCorrect);

	}

	/// <summary>
	/// Scores are always shown host first, and IsHost turns them into a win or a loss for this
	/// player. Example: host 2, guest 1, with IsHost false, gives "You LOSE (2-1)".
	/// </summary>
	string getMatchEndMessage(int hostScore, int guestScore){
		string message = string.Empty;
		string score = hostScore+"-"+guestScore;
		if (hostScore > guestScore) {
			if (matchDetail.IsHost)
				message = "\nFull time. You WIN\n("+score+")";
			else
				message = "\nFull time. You LOSE\n("+score+")";

		} else if (hostScore < guestScore) {
			if (matchDetail.IsHost)
				message = "\nFull time. You LOSE\n("+score+")";
			else
				message = "\nFull time. You WIN\n("+score+")";
			
		} else {
			message = "\nFull time. You DRAW\n("+score+")";

		}
		return message;
	}
	
	/// <summary>
	/// Also plays the correct or wrong sound. It is the last question when LapsedTime equals
	/// MAX_GAME_TIME. The parsed scores are adjusted only in local copies, to show the goal just
	/// scored or conceded, and are not written back. OFFSIDE and FIXED, and a defender facing a
	/// penalty, get an empty message.
	/// </summary>
	private string responseMessage(bool correct, bool canSecondChance)
	{
		string message = string.Empty;
		bool lastQuestion = (matchDetail.LapsedTime == MatchDetailsPanel.MAX_GAME_TIME);
		int hostScore = int.Parse(matchDetail.HostScore);
		int guestScore = int.Parse(matchDetail.GuestScore);
	
		if(correct)
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.CORRECT_ANSWER);
		else
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.WRONG_ANSWER);

        switch (matchDetail.SpinCode)
        {
			case HTMatch.SpinEvent.ATTACK:
			case HTMatch.SpinEvent.DIVING:
				if (this.IsAttacker) {
					//me is attacker

					if (correct) {
						message = "Answer is correct. Opponent to defend";
					} else {
						if (canSecondChance) {
							message = "Answer is wrong. 2nd chance?";
						} else {
							// HasPowerShot is compared as the string "1" or "0".
							if (quiz.HasPowerShot == "1") { //if this answer is power shot
								if (quiz.SecondChance == 0)//if no 2nd chance
									message = "You missed a glorious chance";
								else 
									message = "Answer is wrong. You missed a glorious chance";
							} else { //if this answer is not power shot
								message = "Answer is wrong. You lost the ball";
							}

							if (lastQuestion)
								message += getMatchEndMessage (hostScore, guestScore);

						}
					}
				} else {
					//me is defender

					if (correct) {
						 
						if (quiz.HasPowerShot == "0") {//if this answer is not power shot
							message = "Answer is correct. Goal saved! ";

							if (lastQuestion)
								message += getMatchEndMessage (hostScore, guestScore);
							else
								message += "ATTACK NOW";

						} else if (quiz.HasPowerShot == "1") { //if this answer is power shot
							// A power shot is defended over two questions. The first correct
							// answer only asks for another save, and exitMatchScreen then raises
							// ShowPowerShotQuestion. Any QuestionNum besides 1 or 2 leaves the
							// message empty.
							if (quiz.QuestionNum == 1) {
								message = "Answer is correct but Defenders couldn't block it!\nCan you stop it?!";
							} else if (quiz.QuestionNum == 2) {
								message = "Answer is correct. Fantastic save!!! ";
								if (lastQuestion)
									message += getMatchEndMessage (hostScore, guestScore);
								else
									message += "ATTACK NOW";
							}
						}

					} else {

						if (canSecondChance) {
							message = "Answer is wrong. 2nd chance?";
						} else {
							// A goal conceded counts for the other side. Example: at 1-0 with this
							// player as host and defending, a wrong answer makes guestScore 1,
							// giving "(1-1), ATTACK NOW".
							if (matchDetail.IsHost)
								guestScore++;
							else 
								hostScore++;

							 
							message = "Answers is wrong. Goal conceded!";
							if (lastQuestion)
								message += getMatchEndMessage (hostScore, guestScore);
							else
								message += "(" + hostScore + "-" + guestScore + "), ATTACK NOW";
						}
					}

				}
				break;
			case HTMatch.SpinEvent.FREEKICK:
				if(this.IsAttacker)
				{	
					//me is attacker

					if (correct) {
						message = "Answer is correct. Opponent to defend";
					}else {
						if (canSecondChance) {
							message = "Answer is wrong. 2nd chance?";
						} else {
							if (quiz.HasPowerShot == "1") { //if this answer is power shot
								if (quiz.SecondChance == 0)//if no 2nd chance
									message = "You missed a glorious chance";
								else 
									message = "Answer is wrong. You missed a glorious chance";
								if(lastQuestion)
									message += getMatchEndMessage(hostScore, guestScore);
							} else {//if this answer is not power shot
								message = "Answer is wrong. Free kick missed! ";
								if(lastQuestion)
									message += getMatchEndMessage(hostScore, guestScore);
								else
									message += "Opponent's turn";
							}
						}
					}

				}else {

					//me is defender

					if (correct) {

						if (quiz.HasPowerShot == "0") {//if this answer is not power shot
							message = "Answer is correct. Free Kick saved! ";

							if (lastQuestion)
								message += getMatchEndMessage (hostScore, guestScore);
							else
								message += "ATTACK NOW";
									
						} else if (quiz.HasPowerShot == "1") { //if this answer is power shot
							if (quiz.QuestionNum == 1) {
								message = "Answer is correct but Defenders couldn't block it!\nCan you stop it?!";
							} else if (quiz.QuestionNum == 2) {
								message = "Answer is correct. Fantastic save!!! ";

								if (lastQuestion)
									message += getMatchEndMessage (hostScore, guestScore);
								else
									message += "ATTACK NOW";
							}
						}

					}else {

						if (canSecondChance) {
							message = "Answer is wrong. 2nd chance?";
						} else {
							message = "Answers is wrong. Goal conceded!";
							if(matchDetail.IsHost)
								guestScore++;
							else 
								hostScore++;
									
							if(lastQuestion)
								message += getMatchEndMessage(hostScore, guestScore);
							else
								message += "("+hostScore+"-"+guestScore+"), ATTACK NOW";
						}
					}

				}
				break;
			case HTMatch.SpinEvent.PENALTY:
				if(this.IsAttacker)
				{

					if (correct) {
						// A scored penalty counts for this player's own side.
						message = "Goal!!!";
						if (matchDetail.IsHost)
							hostScore++;
						else 
							guestScore++;

						if (lastQuestion)
							message += getMatchEndMessage (hostScore, guestScore);
						else
							message += "("+hostScore+"-"+guestScore+"), Opponent's turn";
						
					} else {
						if (canSecondChance) {
							message = "Answer is wrong. 2nd chance?";

						} else {
							message = "Answer is wrong. Penalty missed! ";
							if (lastQuestion)
								message += getMatchEndMessage(hostScore, guestScore);
							else
								message += "Opponent's turn";
						}
					}

				}
                break;
        }
		
		return message;
	}
	
	
	/// <summary>
	/// The popup scales up from zero to full size over half a second with an OutBack ease. The
	/// second-chance button shows whenever secondChanceShow is true but only reacts when
	/// secondChanceActive is true. The power-shot flag is cleared and the countdown restarts on
	/// each call.
	/// </summary>
	private void showPopup(string _message, bool secondChanceShow, bool secondChanceActive = false)
	{
		m_RespondPanel.SetActive(true);
		m_RespondPopupPanel.transform.localScale = Vector3.zero;
		var tw = m_RespondPopupPanel.transform.DOScale(1, 0.5f);
		tw.SetEase(Ease.OutBack);
		m_RespondMessage.text = _message;
		m_TSecondChance.text = quiz.SecondChancePrice;
		m_BSecondChance.gameObject.SetActive(secondChanceShow);
		m_BSecondChance.interactable = secondChanceActive;
		powerShotNotice = false;
		this.timerCounter = 0;
		if (routineHandler!=null)
			StopCoroutine (routineHandler);
		routineHandler = StartCoroutine (popupResponse ());
	} 

	/// <summary>
	/// Stops without exiting as soon as something else hides the panel, such as a button click.
	/// Otherwise it exits when the count reaches COUNTDOWN_CONT.
	/// </summary>
	IEnumerator popupResponse()
	{
		while(true)
		{
			this.timerCounter ++;

			
			if(!this.m_RespondPanel.activeSelf) 
			{
				yield break;
			}
			
			if(this.timerCounter < COUNTDOWN_CONT)
			{
				m_RespondButton.GetComponentInChildren<Text>().text = "Continue "+ (COUNTDOWN_CONT-this.timerCounter);
				
			}
			else if(this.timerCounter >= COUNTDOWN_CONT)
			{
				this.timerCounter = 0;
				
				exitMatchScreen();
				yield break;
			}
			
			yield return new WaitForSeconds(1.0f);
		}
	}
	#endregion
	
	/// <summary>
	/// Polls the timer once per frame and runs the callback once, after TimerCheck first returns
	/// false.
	/// </summary>
	IEnumerator checkRespinTimer(RespinPanel _timer, Action _callback)
	{
		while(_timer.TimerCheck())
		{
			yield return null;
		}
		_callback();
	}
	
	/// <summary>
	/// Decides what follows a closed answer popup. A pending second chance re-shows the final
	/// message without the option, and that popup's own close re-enters here and moves on.
	/// Otherwise it either asks for the second power-shot question or plays the response animation,
	/// whose end raises ExitScreen.
	/// </summary>
	void exitMatchScreen()
    {
        // The power-shot notice only hides: the question stays open to be answered.
        if (powerShotNotice)
        {
            m_RespondPanel.SetActive(false);
            return;
        }
        skipSecondChanceSent = true;
        if (routineHandler != null)
            { StopCoroutine(routineHandler); } 
	    m_RespondPanel.SetActive(false);

	    if (hasSecondChance)
	    {
	        hasSecondChance = false;
	        showPopup(responseMessage(false, false), false);
	    }
        else
        {

		// After the first power-shot question is answered correctly, a defending player, or one
		// with no match detail, goes straight to the second question and no animation plays.
		if (quiz.HasPowerShot == "1" && quiz.QuestionNum == 1 && quiz.AnswerCorrect) {
			if (matchDetail == null || matchDetail.Action == HTMatch.ActionType.DEFEND) {
				OnScreenEventUpdate(this, new MatchScreenEventArgs(MatchScreenEventType.ShowPowerShotQuestion));
				return;
			}
		} 
        

            // Each response gets a new animation object, which gafResponseStopHandler disposes of
            // when it ends.
            gafResponseAnim = new GAFAnimation(Camera.main, this);
            gafResponseAnim.GAFAnimationEventHandler += this.onGAFAnimationEventHandler;
    
            if (this.IsAttacker)
            {
                switch (this.matchDetail.SpinCode)
                {
                    case HTMatch.SpinEvent.ATTACK:
                        this.correctAnimType = GAFAnimation.AnimationTypes.ATTACK_SUCCESS;
                        this.wrongAnimType = GAFAnimation.AnimationTypes.ATTACK_FAIL;
                        break;
                    case HTMatch.SpinEvent.DIVING:
                        this.correctAnimType = GAFAnimation.AnimationTypes.DIVING_SUCCESS;
                        this.wrongAnimType = GAFAnimation.AnimationTypes.DIVING_FAIL;
                        break;
                    case HTMatch.SpinEvent.FREEKICK:
                        this.correctAnimType = GAFAnimation.AnimationTypes.FREEKICK_SUCCESS;
                        this.wrongAnimType = GAFAnimation.AnimationTypes.FREEKICK_FAIL;
                        break;
                    case HTMatch.SpinEvent.PENALTY:
                        this.correctAnimType = GAFAnimation.AnimationTypes.PENALTY_SUCCESS;
                        this.wrongAnimType = GAFAnimation.AnimationTypes.PENALTY_FAIL;
                        break;
                }
                if (quiz.AnswerCorrect)
                {
                    if (quiz.HasPowerShot == "1")
                    {
                        // A correct power-shot answer replaces the spin code's success animation.
                        correctAnimType = GAFAnimation.AnimationTypes.POWER_SHOT;
                    }
                    gafResponseAnim.LoadAnimation(this.matchDetail.IsHost, this.correctAnimType);
                    gafResponseAnim.ShowAnimation(this.correctAnimType);
                }
                else if (!quiz.AnswerCorrect)
                {
                    gafResponseAnim.LoadAnimation(this.matchDetail.IsHost, this.wrongAnimType);
                    gafResponseAnim.ShowAnimation(this.wrongAnimType);
                }
            }
            else
            {
                // The defender sees the shot from the other side: a correct answer plays
                // PENALTY_FAIL and a wrong one PENALTY_SUCCESS, whatever the spin code.
                if (quiz.AnswerCorrect)
                {
                    correctAnimType = GAFAnimation.AnimationTypes.PENALTY_FAIL;
                    gafResponseAnim.LoadAnimation(this.matchDetail.IsHost, this.correctAnimType);
                    gafResponseAnim.ShowAnimation(this.correctAnimType);
                }
                else if (!quiz.AnswerCorrect)
                {
                    wrongAnimType = GAFAnimation.AnimationTypes.PENALTY_SUCCESS;
                    gafResponseAnim.LoadAnimation(this.matchDetail.IsHost, this.wrongAnimType);
                    gafResponseAnim.ShowAnimation(this.wrongAnimType);
                }
            }
        }

    }

    /// <summary>
    /// Explicit implementation that returns this component's own GameObject.
    /// </summary>
    GameObject IMatchScreen.gameObject
    {
        get { return this.gameObject; }
    }
}
