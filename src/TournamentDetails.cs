/*
 * A tournament detail screen that switches among six sub-panels: signup, join success, rules,
 * rewards, league table and insufficient fee. Init or ShowLeagueTable stores the tournament, the
 * user and a navigation value. updateCurrentScreen then hides every panel, shows and fills the
 * ones for TournamentScreenNav, sets the header and logs a tracking event. Start subscribes to the
 * panels' events: the rules and rewards links from signup turn on back navigation, each back or
 * done action returns to SIGN_UP, and join, league and close requests pass outward through this
 * screen's events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class TournamentDetails : HTScreen {
	public enum TournamentScreenNavs {
		SIGN_UP,
		JOIN_SUCCESS,
		RULES,
		REWARDS,
		LEAGUE_TABLE,
		INSUFFICIENT_FEE,
		/// <summary>
		/// NONE only makes the signup panel visible: it does not reinitialise it, set the header or
		/// log an event.
		/// </summary>
		NONE
	}

	[SerializeField] private Image m_Banner;
	[SerializeField] private Button m_BClose;
	[SerializeField] private Text m_TitleHeader;

	[SerializeField] private TournamentSignup m_TournamentSignupPanel;
	[SerializeField] private TournamentJoinSuccess m_TournamentJoinSuccessPanel;
	[SerializeField] private TournamentRules m_TournamentRulesPanel;
	[SerializeField] private TournamentRewards m_TournamentRewardPanel;
	[SerializeField] private TournamentLeagueTable m_TournamentLeagueTable;
	[SerializeField] private InsufficientCashScreen m_InsufficientFee;


	private HTUser user;
	private HTTournament tournament;
	/// <summary>
	/// True when a sub-panel is reached from signup; it is passed to the rules, rewards and league
	/// table panels to show their back button. OnEnable and Init reset it, but ShowLeagueTable
	/// keeps it.
	/// </summary>
	private bool backNavigationEnabled;
	private GATracker gaTracker = GATracker.Instance;

	public TournamentScreenNavs TournamentScreenNav;
	public HTTournament Tournament { get { return tournament; } }
	public event Action OnCloseHandler;
	public event Action<HTTournament> OnJoinHandler;
	public event Action<HTTournament> OnLeagueTableRequestHandler;
	public event Action<HTTournament> OnJoinedSuccess;

	void OnEnable(){
		backNavigationEnabled = false;
	}

	void Start () {
		m_BClose.onClick.AddListener(()=>{
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			OnCloseHandler();
		});

		m_TournamentSignupPanel.OnRulesHandler += () =>{
			backNavigationEnabled = true;
			TournamentScreenNav = TournamentScreenNavs.RULES;
			updateCurrentScreen();
		};

		m_TournamentSignupPanel.OnRewardsHandler += () =>{
			backNavigationEnabled = true;
			TournamentScreenNav = TournamentScreenNavs.REWARDS;
			updateCurrentScreen();
		};

		m_TournamentSignupPanel.OnLeagueHandler += () =>{
			// Set before raising the request so that a later ShowLeagueTable call shows the table
			// with a back button.
			backNavigationEnabled = true;
			// Does not navigate itself; the owner handles the request and can come back through
			// ShowLeagueTable.
			OnLeagueTableRequestHandler(tournament);
		};

		m_TournamentSignupPanel.OnJoinTournamentHandler +=(bool CanJoin,string Price)=>{
			if(CanJoin){
				OnJoinHandler(tournament);
			}else{
				// INSUFFICIENT_FEE keeps the signup panel visible and shows the fee panel
				// alongside it.
				TournamentScreenNav = TournamentScreenNavs.INSUFFICIENT_FEE;
				updateCurrentScreen();
			}
		};

		m_TournamentSignupPanel.OnCountdownCompleteHandler += () =>{
			TournamentScreenNav = TournamentScreenNavs.SIGN_UP;
			updateCurrentScreen();
		};

		m_TournamentRewardPanel.OnBackHandler +=()=>{
			TournamentScreenNav = TournamentScreenNavs.SIGN_UP;
			updateCurrentScreen();
		};

		m_TournamentJoinSuccessPanel.OnDoneHandler += ()=>{
			TournamentScreenNav = TournamentScreenNavs.SIGN_UP;
			// Raised after the navigation value is set to SIGN_UP but before the panels are
			// redrawn.
			OnJoinedSuccess(tournament);
			updateCurrentScreen();
		};

		m_TournamentRulesPanel.OnBackHandler +=()=>{
			TournamentScreenNav = TournamentScreenNavs.SIGN_UP;
			updateCurrentScreen();
		};

		m_TournamentLeagueTable.OnBackHandler +=()=>{
			TournamentScreenNav = TournamentScreenNavs.SIGN_UP;
			updateCurrentScreen();
		};

		m_InsufficientFee.OnBuyHandler +=()=>{
			TournamentScreenNav = TournamentScreenNavs.SIGN_UP;
			updateCurrentScreen();
		};
	}

	/// <summary>
	/// tournament must not be null, since updateCurrentScreen reads its Banner at once; navigation
	/// defaults to SIGN_UP.
	/// </summary>
	public void Init(HTTournament tournament, HTUser user ,TournamentScreenNavs screenNavs = TournamentScreenNavs.SIGN_UP){
		backNavigationEnabled = false;
		this.user = user;
		this.tournament = tournament;
		TournamentScreenNav = screenNavs;
		updateCurrentScreen ();
	}

	public void ShowLeagueTable(HTTournament tournament, HTUser user){
		this.user = user;
		this.tournament = tournament;
		TournamentScreenNav = TournamentScreenNavs.LEAGUE_TABLE;
		updateCurrentScreen();
	}

	private void updateCurrentScreen(){
		// Every panel is hidden first, so at most the signup and insufficient-fee panels end up
		// visible together.
		m_TournamentSignupPanel.gameObject.SetActive(false);
		m_TournamentJoinSuccessPanel.gameObject.SetActive(false);
		m_TournamentRulesPanel.gameObject.SetActive(false);
		m_TournamentRewardPanel.gameObject.SetActive(false);
		m_TournamentLeagueTable.gameObject.SetActive(false);
		m_InsufficientFee.gameObject.SetActive(false);
		// The banner is reloaded on every call; when Banner is null the image keeps whatever it
		// showed before.
		if(tournament.Banner != null){
			CanvasExtension.LoadImage (m_Banner, this, tournament.Banner, null);
		}

		switch(TournamentScreenNav){
		case TournamentScreenNavs.SIGN_UP:
			m_TournamentSignupPanel.gameObject.SetActive(true);
			m_TournamentSignupPanel.InitSignup(tournament,user);
			m_TitleHeader.text = "TOURNAMENT DETAILS";
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Tournament_Details_screen, GATracker.Eventvalue.touch);
			break;
		case TournamentScreenNavs.JOIN_SUCCESS:
			m_TournamentJoinSuccessPanel.gameObject.SetActive(true);
			m_TournamentJoinSuccessPanel.InitPanel(tournament);
			m_TitleHeader.text = "TOURNAMENT DETAILS";
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Tournament_Join_success, GATracker.Eventvalue.touch);
			break;
		case TournamentScreenNavs.REWARDS:
			m_TournamentRewardPanel.gameObject.SetActive(true);
			m_TournamentRewardPanel.Init(tournament,backNavigationEnabled);
			m_TitleHeader.text = "TOURNAMENT REWARDS";
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Tournament_Rewards, GATracker.Eventvalue.touch);
			break;
		case TournamentScreenNavs.RULES:
			m_TournamentRulesPanel.gameObject.SetActive(true);
			m_TournamentRulesPanel.Init(tournament,backNavigationEnabled);
			m_TitleHeader.text = "TOURNAMENT RULES";
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Tournament_Rules, GATracker.Eventvalue.touch);
			break;
		case TournamentScreenNavs.LEAGUE_TABLE:
			m_TournamentLeagueTable.gameObject.SetActive(true);
			m_TournamentLeagueTable.Init(tournament,backNavigationEnabled);
			// The league header comes from the tournament's data, while the other headers are
			// fixed strings.
			m_TitleHeader.text = tournament.LeagueTableTitle;
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Tournament_League_Table, GATracker.Eventvalue.touch);
			break;
		case TournamentScreenNavs.INSUFFICIENT_FEE:
			m_TournamentSignupPanel.gameObject.SetActive(true);
			m_TournamentSignupPanel.InitSignup(tournament,user);
			m_InsufficientFee.gameObject.SetActive(true);
			m_TitleHeader.text = "TOURNAMENT DETAILS";
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Tournament_Insufficient_Fee, GATracker.Eventvalue.touch);
			break;
		case TournamentScreenNavs.NONE:
			m_TournamentSignupPanel.gameObject.SetActive(true);
			break;
		}
	}
}
