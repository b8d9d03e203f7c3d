/*
 * Runs the game's main dashboard. Overlay screens (menu, store, profile and others) sit in one
 * navigator keyed by DashboardScreenTypes, and the list panels (active, pending, tournament,
 * tournament matches) sit in a second navigator keyed by PlayMode. Button and panel callbacks are
 * wired once in Awake and turned into DashboardScreenEventHandler, DashboardPanelEventHandler or
 * FacebookEventHandler events for an outside listener, which answers through the public Show* and
 * Update* methods. Shared state is the current user, the two navigators' current keys and several
 * coroutine handles that also act as "one pending job" flags. Level-up and reward overlays are
 * created on demand and leave after ten seconds, a tap or the back key.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static NodeServer;
using UnityEngine.UI;
using UnityEngine.Events;
using PELLAVEL.Extension.Controls;

/// <summary>
/// Implements the daily reward and settings callback interfaces, so those screens call back into
/// this class once it is set as their delegate. The events are raised without a null check, so a
/// listener must be attached before Start runs.
/// </summary>
public class DashboardScreen : MainParent, DailyRewardScreenDelegate, IDashboardScreen, IScreenSettingDelegate
{
	/// <summary>
	/// Keys for dashboardNavigator; the code treats CurrentKey NONE as "no overlay open", and the
	/// back key and focus handling depend on that.
	/// </summary>
	private enum DashboardScreenTypes
	{
		NONE,
		SETTING,
		MENU,
		PROFILE,
		DAILY_REWARD,
		PLAYSTORE,
		FRIENDLY_MATCH,
		TOURNAMENT_DETAILS,
		LEADERBOARD,
		ABOUT_SCREEN,
		SOCIAL_PROFILE,
		BANNER,
		HONOURS
	}

	/// <summary>
	/// Keys for gameScreenNavigator and for panel requests. Only FriendMatch, PendingGame,
	/// Tournament and TournamentMatchList are registered as screens; Leaderboard only travels in
	/// DashboardPanelEventArgs and in footer highlighting.
	/// </summary>
	public enum PlayMode
	{
		None,
		FriendMatch,
		PendingGame,
		Leaderboard,
		Tournament,
		TournamentMatchList
	}

	/// <summary>
	/// Selects both the message and the Yes action of the one shared popup; NONE is never shown.
	/// </summary>
	public enum PopupType
	{
		NONE,
		EXIT_APP,
		FACEBOOK_MIGRATE,
		RESET_ACCOUNT
	}

	/// <summary>
	/// Used as the navigator item itself rather than cloned, unlike the menu, profile, store,
	/// friend match, leaderboard, about and social screens.
	/// </summary>
	[SerializeField] private SettingScreen m_SettingScreen;

	/// <summary>
	/// Prefab; Awake clones it into menuScreen, and all menu events are wired on the clone.
	/// </summary>
	[SerializeField] private MenuScreen m_MenuScreen;

	[SerializeField] private PlayerProfileScreen m_PlayerProfileScreen;

	[SerializeField] private DailyRewardScreen m_DailyRewardScreen;

	[SerializeField] private PlaystoreScreen m_StoreScreen;

	[SerializeField] private FriendMatchScreen m_FriendMatchScreen;

	[SerializeField] private GameObject m_NotificationPanel;

	[SerializeField] private LeaderboardScreen m_LeaderboardScreen;

	/// <summary>
	/// Prefab whose canvas Awake sets to camera space at sorting order 20, so each level-up overlay
	/// later cloned from it draws in front of lower-ordered canvases.
	/// </summary>
	[SerializeField] private LevelUpScreen m_LevelUpScreen;

	[SerializeField] private AboutScreen m_AboutScreen;

	[SerializeField] private SocialScreen m_SocialScreen;

	[SerializeField] private AchievementPopup m_AchievementPopupScreen;

	[SerializeField] private LeaderboardRewardScreen m_LeaderboardRewardScreen;

	[SerializeField] private TournamentRewardScreen m_TournamentRewardScreen;

	[SerializeField] private BannerScreen m_BannerScreen;

	[SerializeField] private TournamentDetails m_TournamentDetailsScreen;

	[SerializeField] private TournamentMatchListPanel m_TournamentMatchListPanel;

	[SerializeField] private DashboardHeaderPanel m_HeaderPanel;

	[SerializeField] private DashboardFooterPanel m_FooterPanel;

	[SerializeField] private CurrentGamesPanel m_CurrentGamesPanel;

	[SerializeField] private PendingGamesPanel m_PendingGamesPanel;

	[SerializeField] private TournamentGamesPanel m_TournamentGamesPanel;

	[SerializeField] private Animator m_CoinRefreshAnimator;

	[SerializeField] private Animator m_CashRefreshAnimator;

	[SerializeField] private Animator[] m_StaminaRefreshAnimator;

	/// <summary>
	/// One popup object serves exit, account migration and account reset; popupType decides what
	/// its Yes button does.
	/// </summary>
	[SerializeField] private GameObject m_PExitAppPopup;

	[SerializeField] private Button m_BExitAppYes;

	[SerializeField] private Button m_BExitAppNo;

	[SerializeField] private Text m_TPopupMessage;

	/// <summary>
	/// Fetched from the navigator each time the settings screen opens, then given the current
	/// DeviceSetting and this object as delegate.
	/// </summary>
	private SettingScreen settingScreen;

	private MenuScreen menuScreen;

	private PlayerProfileScreen playerProfileScreen;

	private DailyRewardScreen dailyRewardScreen;

	private BannerScreen bannerScreen;

	private PlaystoreScreen playstoreScreen;

	private FriendMatchScreen friendMatchScreen;

	private LeaderboardScreen leaderboardScreen;

	private LevelUpScreen levelUpScreen;

	private AboutScreen aboutScreen;

	private SocialScreen socialScreen;

	/// <summary>
	/// Overlay navigator; screen close handlers call ClearScreen on it and then CheckCurrentScreen
	/// so that the list underneath reloads.
	/// </summary>
	private ScreenNavigator<DashboardScreenTypes> dashboardNavigator;

	/// <summary>
	/// Set by the header stamina button and consumed by ShowPlayStore, which then opens store item
	/// 0 instead of the landing page.
	/// </summary>
	private bool isAddStamina = false;

	/// <summary>
	/// Realtime clock value at the last pause or resume, used to decide whether a resume counts as
	/// a real return to the app.
	/// </summary>
	private float appTimer;

	/// <summary>
	/// Ten-second timeout for the level-up overlay; stopped when the overlay is dismissed early or
	/// replaced.
	/// </summary>
	private Coroutine levelUpRoutine;

	private Coroutine leaderboardRewardRoutine;

	private Coroutine tournamentRewardRoutine;

	/// <summary>
	/// Non-null while a delayed list refresh is pending. The active list and the tournament match
	/// list share it, so only one such refresh runs at a time.
	/// </summary>
	private Coroutine updateActiveMatchRoutine;

	/// <summary>
	/// Non-null while a delayed match-count request is pending; later notifications inside that
	/// window do not schedule another.
	/// </summary>
	private Coroutine updateMatchCounterRoutine;

	private Coroutine animateAchievementPopup;

	private const string exitMessage = "Do you really want to exit?";

	private const string migrateMessage = "You are playing on another device. Do you want to transfer and play on this device?";

	private const string resetMessage = "Warning!!! Are you sure you want to reset account? All current data including In-App purchases cannot be recovered.";

	private bool showQuickMatch = true;

	private GATracker gaTracker = GATracker.Instance;

	private AchievementPopup achievementPopup;

	private LeaderboardRewardScreen leaderboardRewardScreen;

	private TournamentRewardScreen tournamentRewardScreen;

	private TournamentDetails tournamentDetailsScreen;

	/// <summary>
	/// Scroll position of the active list, saved just before a match result is requested so
	/// UpdateActiveMathes can restore it once; UpdatePendingMatches drops it.
	/// </summary>
	private Vector3? activeMatchContentPosition;

	private IDashboardPanel selectedDashboardPanel;

	private HTUser user;

	/// <summary>
	/// Handle of the banner's ten-second auto-dismiss countdown.
	/// </summary>
	private Coroutine notificationRoutine;

	/// <summary>
	/// List-panel navigator; its CurrentKey decides where results, tickers and refreshes go.
	/// </summary>
	private ScreenNavigator<PlayMode> gameScreenNavigator;

	private float fingerStartTime;

	/// <summary>
	/// Touch start position and time, shared by all touches in swipeHandler.
	/// </summary>
	private Vector2 fingerStartPos = Vector2.zero;

	private bool isSwipe;

	/// <summary>
	/// A swipe must travel more than 50 pixels in under 0.5 seconds to count.
	/// </summary>
	private float minSwipeDist = 50f;

	private float maxSwipeTime = 0.5f;

	/// <summary>
	/// Read by the popup's Yes button; set only by ShowPopopOption.
	/// </summary>
	private PopupType popupType = PopupType.NONE;

	/// <summary>
	/// Non-null while a delayed level-up show is waiting, and further calls in that window are
	/// dropped.
	/// </summary>
	private Coroutine levelUpAnimationRoutine;

	private DeviceSettingData deviceSetting;

	/// <summary>
	/// Write-only: refreshes the header and snapshots Coin and Cash, which are ints and so do not
	/// follow later changes to the user object.
	/// </summary>
	public HTUser User
	{
		set
		{
			user = value;
			m_HeaderPanel.UpdatePlayer(user);
			Coin = user.Coin;
			Cash = user.Cash;
		}
	}

	public int Coin { get; private set; }

	public int Cash { get; private set; }

	public IPlaystoreScreen PlaystoreScreenInstance {
		get {
			return playstoreScreen;
		}
	}

	public ISettingScreen SettingSreenInstance {
		get {
			return settingScreen;
		}
	}

	public LeaderboardScreen LeaderboardScreenInstance {
		get {
			return leaderboardScreen;
		}
	}

	public FriendMatchScreen FriendMatchScreenInstance {
		get {
			return friendMatchScreen;
		}
	}

	public PlayerProfileScreen PlayerProfileScreenInstance {
		get {
			return playerProfileScreen;
		}
	}

	public DashboardHeaderPanel DashboardHeaderPanelInstance {
		get {
			return m_HeaderPanel;
		}
	}

	/// <summary>
	/// Setting the value applies it at once: each enabled flag maps to volume 1 and each disabled
	/// flag to 0.
	/// </summary>
	public DeviceSettingData DeviceSetting {
		get {
			return deviceSetting;
		}
		set {
			deviceSetting = value;
			MediaManager.Instance.MusicVolume = deviceSetting.MusicEnable ? 1 : 0;
			MediaManager.Instance.SoundFXVolume = deviceSetting.SfxEnable ? 1 : 0;
		}
	}

	/// <summary>
	/// Queue filled from outside; checkAchievementUnlock removes only leading ACHIEVEMENT_UNLOCKED
	/// entries.
	/// </summary>
	public List<NodeServer.Notification> NotificationList { private get; set; }

	public event EventHandler<DashboardPanelEventArgs> DashboardPanelEventHandler;

	public event EventHandler<DashboardScreenEventArgs> DashboardScreenEventHandler;

	public event EventHandler<FacebookEventArgs> FacebookEventHandler;

	/// <summary>
	/// The order matters: initHeader subscribes to events on menuScreen, which exists only after
	/// initScreenNavigator has cloned it.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		initScreenNavigator();
		initHeader();
		initFooter();
	}

	private void initScreenNavigator()
	{
		// Each screen is cloned from its serialized prefab, and the clone is what gets registered
		// and wired below.
		menuScreen = Instantiate(m_MenuScreen.gameObject).GetComponent<MenuScreen>();
		playerProfileScreen = Instantiate(m_PlayerProfileScreen.gameObject).GetComponent<PlayerProfileScreen>();
		playstoreScreen = Instantiate(m_StoreScreen.gameObject).GetComponent<PlaystoreScreen>();
		friendMatchScreen = Instantiate(m_FriendMatchScreen.gameObject).GetComponent<FriendMatchScreen>();
		leaderboardScreen = Instantiate(m_LeaderboardScreen.gameObject).GetComponent<LeaderboardScreen>();
		// The three reward overlays are configured on their prefabs before any clone is made, so
		// every clone renders through the main camera at sorting order 20.
		m_LevelUpScreen.CurrentCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		m_LevelUpScreen.CurrentCanvas.worldCamera = Camera.main;
		m_LevelUpScreen.CurrentCanvas.sortingOrder = 20;
		m_LeaderboardRewardScreen.CurrentCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		m_LeaderboardRewardScreen.CurrentCanvas.worldCamera = Camera.main;
		m_LeaderboardRewardScreen.CurrentCanvas.sortingOrder = 20;
		m_TournamentRewardScreen.CurrentCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		m_TournamentRewardScreen.CurrentCanvas.worldCamera = Camera.main;
		m_TournamentRewardScreen.CurrentCanvas.sortingOrder = 20;
		aboutScreen = Instantiate(m_AboutScreen.gameObject).GetComponent<AboutScreen>();
		socialScreen = Instantiate(m_SocialScreen.gameObject).GetComponent<SocialScreen>();
		dashboardNavigator = new ScreenNavigator<DashboardScreenTypes>();
		// Daily reward, settings, banner and tournament details are registered from the serialized
		// objects without cloning; banner and tournament details use a plain item with no screen
		// animation.
		dashboardNavigator.AddScreen(DashboardScreenTypes.DAILY_REWARD, new ScreenNavigatorAnimateItem(m_DailyRewardScreen.gameObject, m_DailyRewardScreen.m_ScreenAnimation, false));
		dashboardNavigator.AddScreen(DashboardScreenTypes.FRIENDLY_MATCH, new ScreenNavigatorAnimateItem(friendMatchScreen.gameObject, friendMatchScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.MENU, new ScreenNavigatorAnimateItem(menuScreen.gameObject, menuScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.PLAYSTORE, new ScreenNavigatorAnimateItem(playstoreScreen.gameObject, playstoreScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.PROFILE, new ScreenNavigatorAnimateItem(playerProfileScreen.gameObject, playerProfileScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.SETTING, new ScreenNavigatorAnimateItem(m_SettingScreen.gameObject, m_SettingScreen.m_ScreenAnimation, false));
		dashboardNavigator.AddScreen(DashboardScreenTypes.LEADERBOARD, new ScreenNavigatorAnimateItem(leaderboardScreen.gameObject, leaderboardScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.ABOUT_SCREEN, new ScreenNavigatorAnimateItem(aboutScreen.gameObject, aboutScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.SOCIAL_PROFILE, new ScreenNavigatorAnimateItem(socialScreen.gameObject, socialScreen.m_ScreenAnimation, true));
		dashboardNavigator.AddScreen(DashboardScreenTypes.BANNER, new ScreenNavigatorItem(m_BannerScreen.gameObject, false));
		dashboardNavigator.AddScreen(DashboardScreenTypes.TOURNAMENT_DETAILS, new ScreenNavigatorItem(m_TournamentDetailsScreen.gameObject, false));
		// Sends an analytics screen name on each overlay change. Keys with no case (NONE, BANNER,
		// HONOURS) fall to trackPlayModeScreen, so closing an overlay reports the list panel
		// underneath instead.
		dashboardNavigator.ChangeScreenHandler += delegate(DashboardScreenTypes obj) {
			switch (obj)
			{
			case DashboardScreenTypes.ABOUT_SCREEN:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.About);
				break;
			case DashboardScreenTypes.DAILY_REWARD:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Daily_Reward);
				break;
			case DashboardScreenTypes.FRIENDLY_MATCH:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Friendly_Match);
				break;
			case DashboardScreenTypes.LEADERBOARD:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Leaderboard);
				break;
			case DashboardScreenTypes.MENU:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Menu);
				break;
			case DashboardScreenTypes.PLAYSTORE:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Playstore);
				break;
			case DashboardScreenTypes.PROFILE:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Player_Profile);
				break;
			case DashboardScreenTypes.SETTING:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Setting);
				break;
			case DashboardScreenTypes.SOCIAL_PROFILE:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Social_Profile);
				break;
			case DashboardScreenTypes.TOURNAMENT_DETAILS:
				gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Tournament);
				break;
			default:
				trackPlayModeScreen();
				break;
			}
		};
		//friendly game current games
		m_CurrentGamesPanel.OnFriendlyMatchHandler += delegate {
			dashboardNavigator.ShowScreen(DashboardScreenTypes.FRIENDLY_MATCH);
			friendMatchScreen.User = user;
			friendMatchScreen.InitScreen();
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Dashboard_Start_Friendly_Match);
		};
		// A pull-to-refresh on the active list asks the listener for FriendMatch data again.
		m_CurrentGamesPanel.OnRefreshListHandler += delegate {
			DashboardPanelEventHandler(this, new DashboardPanelEventArgs(PlayMode.FriendMatch));
		};
		// While the list content is dragged, the footer's active-list scroll toggle follows the
		// drag state.
		m_CurrentGamesPanel.OnContentDragHandler += delegate(bool isUpdate) {
			m_FooterPanel.ActiveScrollToggle = isUpdate;
		};
		// Closing the result ticker or expiry of a match reloads the active list through
		// showGamePanel, which also raises the panel request.
		m_CurrentGamesPanel.gameTickerCloseHandler += delegate {
			showGamePanel(PlayMode.FriendMatch);
		};
		m_CurrentGamesPanel.MatchExpiredHandler += delegate {
			showGamePanel(PlayMode.FriendMatch);
		};
		//friendly game pending game
		m_PendingGamesPanel.OnFriendlyMatchHandler += delegate {
			dashboardNavigator.ShowScreen(DashboardScreenTypes.FRIENDLY_MATCH);
			friendMatchScreen.User = user;
			friendMatchScreen.InitScreen();
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Dashboard_Start_Friendly_Match);
		};
		m_PendingGamesPanel.OnRefreshListHandler += delegate {
			DashboardPanelEventHandler (this, new DashboardPanelEventArgs (PlayMode.PendingGame));
		};
		m_PendingGamesPanel.OnContentDragHandler += delegate(bool isUpdate) {
			m_FooterPanel.PenddingScrollToggle = isUpdate;
		};
		m_PendingGamesPanel.MatchExpiredHandler += delegate {
			showGamePanel(PlayMode.PendingGame);
		};
		//playstore screen
		playstoreScreen.OnCloseHandler += delegate {
			dashboardNavigator.ClearScreen();
			m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
			CheckCurrentScreen();
		};
		//leaderboard screen
		leaderboardScreen.OnCloseHandler += delegate {
			dashboardNavigator.ClearScreen();
			m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
			CheckCurrentScreen();
		};
		//player profile screen
		playerProfileScreen.OnCloseHandler += delegate {
			dashboardNavigator.ClearScreen();
			m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
			CheckCurrentScreen();
		};
		// Profile actions only forward a request with the chosen user; the response returns
		// through ShowOpponentPastMatchesHistory or ShowHonours.
		playerProfileScreen.OnOpponentHistoryHandler += delegate(HTUser u) {
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.list_past_matches, u));
		};
		playerProfileScreen.m_PlayerProfile.OnDetailsHandler += delegate(HTUser u) {
			DashboardScreenEventHandler (this, new DashboardScreenEventArgs (AccountRequest.list_honour, u));
		};
		playerProfileScreen.m_OpponentProfile.OnDetailsHandler += delegate(HTUser u) {
			DashboardScreenEventHandler (this, new DashboardScreenEventArgs (AccountRequest.list_honour, u));
		};
		//friendly match screen
		friendMatchScreen.CloseHandler += delegate {
			dashboardNavigator.ClearScreen();
			m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
			CheckCurrentScreen();
		};
		// Friend match actions become match or account requests; the Facebook ones go out as
		// FacebookEventHandler events instead.
		friendMatchScreen.RematchInviteHandler += delegate(HTUser u) {
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.create_match, u));
		};
		friendMatchScreen.ChallengeFriendHandler += delegate(HTUser u) {
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.create_match_challege_friend, u));
		};
		friendMatchScreen.FacebookConnectHandler += delegate {
			FacebookEventHandler(this, new FacebookEventArgs(FacebookEventArgs.EventTypes.LOGIN));
		};
		friendMatchScreen.FacebookInviteHandler += delegate {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.FriendlyMatch_Invite);
			FacebookEventHandler(this, new FacebookEventArgs(FacebookEventArgs.EventTypes.INVITE));
		};
		friendMatchScreen.FacebookFriendsHandler += delegate {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.FriendlyMatch_Challenge);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.get_friends_details));
		};
		// The callback argument is not called here; only the random-match request is raised.
		friendMatchScreen.QuickMatchHandler += delegate(UnityAction _callback) {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.FriendlyMatch_Quick_Match);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.create_match_random));
		};
		friendMatchScreen.RematchHandler += delegate {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.FriendlyMatch_Rematch);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.rematch_list));
		};
		//social profile
		socialScreen.OnBinkAccountHandler += delegate {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Menu_Social_Bind);
			FacebookEventHandler(this, new FacebookEventArgs(FacebookEventArgs.EventTypes.LOGIN));
			dashboardNavigator.ClearScreen();
		};
		socialScreen.OnFacebookLikeHandler += () => {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Menu_Social_Like);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.like_facebook));
		};
		//notification
		m_NotificationPanel.SetActive(false);
		m_NotificationPanel.GetComponent<GEAnim>().OnAnimMoveOutComplete += (() => {
			m_NotificationPanel.SetActive(false);
		});
		m_NotificationPanel.GetComponent<Button>().onClick.AddListener(() => {
			StopCoroutine(notificationRoutine);
			m_NotificationPanel.GetComponent<GEAnim>().MoveOut();
		});
		// Yes quits only for EXIT_APP. Migrate and reset raise a request and leave the popup open,
		// while No always hides it and clears any overlay.
		m_PExitAppPopup.SetActive(false);
		m_BExitAppYes.onClick.AddListener(delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			if (popupType == PopupType.EXIT_APP)
				Application.Quit();
			else if (popupType == PopupType.FACEBOOK_MIGRATE)
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.MigrateFB));
			else if (popupType == PopupType.RESET_ACCOUNT)
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.ResetAccount));
		});
		m_BExitAppNo.onClick.AddListener(delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			m_PExitAppPopup.SetActive(false);
			dashboardNavigator.ClearScreen();
		});
		//tournament
		m_TournamentMatchListPanel.TournamentMatchListPanelHandler += tournamentMatchListHandler;
		m_TournamentMatchListPanel.MatchExpiredHandler += delegate(HTTournament tournament) {
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.list_tournament_match, tournament));
		};
		m_TournamentMatchListPanel.gameTickerCloseHandler += delegate {
			showGamePanel(PlayMode.TournamentMatchList);
		};
		//screen navigator
		gameScreenNavigator = new ScreenNavigator<PlayMode>();
		gameScreenNavigator.AddScreen(PlayMode.FriendMatch, new ScreenNavigatorItem(m_CurrentGamesPanel.gameObject));
		gameScreenNavigator.AddScreen(PlayMode.PendingGame, new ScreenNavigatorItem(m_PendingGamesPanel.gameObject));
		gameScreenNavigator.AddScreen(PlayMode.Tournament, new ScreenNavigatorItem(m_TournamentGamesPanel.gameObject));
		gameScreenNavigator.AddScreen(PlayMode.TournamentMatchList, new ScreenNavigatorItem(m_TournamentMatchListPanel.gameObject));
	}

	/// <summary>
	/// Dispatches on exact action strings, and any other string is ignored. "Back" does not read
	/// the tournament, so Update can pass null for it.
	/// </summary>
	private void tournamentMatchListHandler(string action, HTTournament tournament) {
		switch (action) {
		case "Info":
			showTournamentDetails(tournament, TournamentDetails.TournamentScreenNavs.RULES);
			break;
		case "Reward":
			showTournamentDetails(tournament, TournamentDetails.TournamentScreenNavs.REWARDS);
			break;
		case "LeagueTable":
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_league_table, tournament));
			break;
		case "Store":
			showPlayStoreRequest();
			break;
		case "Back":
			// The footer was hidden by ShowTournamentMatches, so Back shows it again before
			// returning to the tournament list.
			m_TournamentMatchListPanel.gameObject.SetActive(false);
			m_FooterPanel.gameObject.SetActive(true);
			showGamePanel(PlayMode.Tournament);
			break;
		}
	}

	private void initHeader() {
		// The menu button toggles: a second press while the menu is open closes it and reloads the
		// current list.
		m_HeaderPanel.OnMenuClick += delegate {
			gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Dashboard_Header_Menu);
			if (dashboardNavigator.CurrentKey == DashboardScreenTypes.MENU)
			{
				dashboardNavigator.ClearScreen();
				CheckCurrentScreen();
			}
			else
			{
				// The menu needs user to be set before it opens, because the social entry is
				// enabled from the user's connection state.
				menuScreen.SocialEnabled = user.IsSocialConnect();
				dashboardNavigator.ShowScreen(DashboardScreenTypes.MENU);			
			}
		};
		m_HeaderPanel.OnPlayerThumbnailClick += delegate {
			DashboardScreenEventHandler (this, new DashboardScreenEventArgs (AccountRequest.get_profile, user));
			gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Dashboard_Header_Profile_Thumbnail);
		};
		// The flag is set before the store request, so the later ShowPlayStore reply opens the
		// stamina item.
		m_HeaderPanel.AddStaminaHandler += delegate {
			isAddStamina = true;
			showPlayStoreRequest();
			gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Dashboard_Header_Add_Stamina_Button);
		};
		/* end header */

		menuScreen.OnProfileHandler += delegate {
			gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Menu_Profile);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.get_profile, user));
		};
		menuScreen.OnDailyRewardHander += delegate {
			gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Menu_Daily_Reward);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.get_reward));
		};
		// The settings screen is shown before it is fetched from the navigator, then handed the
		// device settings and this object as delegate so its updates, reset and close return here.
		menuScreen.OnSettingHandler += delegate {
			gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Menu_Settings);
			dashboardNavigator.ShowScreen (DashboardScreenTypes.SETTING);
			settingScreen = dashboardNavigator.GetScreen(DashboardScreenTypes.SETTING).GetComponent<SettingScreen>();
			settingScreen.DeviceSetting = DeviceSetting;
			settingScreen.SettingDelegate = this;
		};
			// Requests achievement data and opens the profile screen with the achievement panel at
			// once, without waiting for the reply.
			menuScreen.OnAchievementHandler += delegate {
				gaTracker.TrackEvent (gaTracker.GetCurrentScreen (), GATracker.EventLabel.Menu_Achievement);
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.get_achievement, user));
				dashboardNavigator.ShowScreen(DashboardScreenTypes.PROFILE);
				playerProfileScreen.ShowAchievementPanel(false);
			};
		// The user is given to the social screen before it is shown.
		menuScreen.OnSocialHandler += () => {
			socialScreen.User = user;
			dashboardNavigator.ShowScreen(DashboardScreenTypes.SOCIAL_PROFILE);
		};
		menuScreen.OnAboutHandler += delegate {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Menu_About);
			dashboardNavigator.ShowScreen(DashboardScreenTypes.ABOUT_SCREEN);
		};
		menuScreen.OnTutorialHandler += delegate {
			gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Menu_Tutorial);
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.ShowTutorial));
		};
		/* end menu */
	}

	private void initFooter() {
		// The footer stays hidden until a list update or ShowActiveMatchesPanel turns it on.
		m_FooterPanel.gameObject.SetActive(false);
		// Switching between active and pending scrolls the target list to the top and clears both
		// scroll toggles.
		m_FooterPanel.OnCurrentGameClick += delegate {
			m_CurrentGamesPanel.ScrollToTop();
			showGamePanel(PlayMode.FriendMatch);
			m_FooterPanel.ActiveScrollToggle = false;
			m_FooterPanel.PenddingScrollToggle = false;
		};

		m_FooterPanel.OnPendingGameClick += delegate {
			m_PendingGamesPanel.ScrollToTop();
			showGamePanel(PlayMode.PendingGame);
			m_FooterPanel.ActiveScrollToggle = false;
			m_FooterPanel.PenddingScrollToggle = false;
		};

		// Leaderboard data is requested and the screen reset before the overlay opens; its data
		// arrives later through the listener.
		m_FooterPanel.OnLeaderboardClick += delegate {
			DashboardPanelEventHandler(this, new DashboardPanelEventArgs(PlayMode.Leaderboard));
			leaderboardScreen.InitScreen();
			dashboardNavigator.ShowScreen(DashboardScreenTypes.LEADERBOARD);
		};
		m_FooterPanel.OnTournamentClick += delegate {
			showGamePanel(PlayMode.Tournament);
		};
		// The store is an overlay, not a list, so no footer entry stays highlighted.
		m_FooterPanel.OnPlaystoreClick += delegate {
			showPlayStoreRequest();
			m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.none);
		};
	}

	/// <summary>
	/// Raises a match-count request first. Swipe polling then runs for the object's whole life, and
	/// any achievement already queued is shown.
	/// </summary>
	public override void Start()
	{
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.count_match));
		StartCoroutine(swipeHandler());
		MediaManager.Instance.PlayDashboardMusic();
		checkAchievementUnlock();
	}

	/// <summary>
	/// Stops the pending refreshes. A level-up overlay still open is dismissed through
	/// StopLevelUpAnimation, which also raises RewardClaimed, before the navigator's screens are
	/// removed.
	/// </summary>
	void OnDestroy()
	{
		if (updateActiveMatchRoutine != null)
			StopCoroutine(updateActiveMatchRoutine);
		if (updateMatchCounterRoutine != null)
			StopCoroutine(updateMatchCounterRoutine);
		if (levelUpScreen != null)
			StopLevelUpAnimation();
		dashboardNavigator.RemoveAllScreens();
		MediaManager.Instance.PauseDashboardMusic();
	}

	void Update()
	{
		// Android back button for exit app and navigation
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Reward and level-up overlays take priority over all navigation; only the first one
			// found is dismissed per key press.
			if (levelUpScreen != null)
			{
				StopLevelUpAnimation();
			}
			else if (leaderboardRewardScreen != null)
			{
				StopLeaderboardRewardAnimation();
			}
			else if (tournamentRewardScreen != null)
			{
				StopTournamentRewardAnimation();
			}
			// Otherwise the back key steps back one level: open overlay screen, tournament match list,
			// non-active panel, game ticker, profile sub-panel, exit popup, and finally asks to
			// exit.
			else if (dashboardNavigator.CurrentKey != DashboardScreenTypes.NONE)
			{
				dashboardNavigator.ClearScreen();
			}
			else if (gameScreenNavigator.CurrentKey == PlayMode.TournamentMatchList)
			{
				tournamentMatchListHandler("Back", null);
			}
			else if (gameScreenNavigator.CurrentKey != PlayMode.FriendMatch)
			{
				ShowActiveMatchesPanel();
			}
			else if (m_CurrentGamesPanel.GameTickerActive)
			{
				m_CurrentGamesPanel.RemoveGameTicker();
			}
			else if (playerProfileScreen.ProfileScreenNavigator != null && playerProfileScreen.ProfileScreenNavigator.CurrentKey != PlayerProfileScreen.ProfileScreenType.NONE)
			{
				dashboardNavigator.ClearScreen();
			}
			else if (m_PExitAppPopup.activeSelf)
			{
				m_PExitAppPopup.SetActive(false);
			}
			else
			{
				ShowPopopOption(DashboardScreen.PopupType.EXIT_APP);
			}
		}
		// Any click or tap dismisses the topmost reward or level-up overlay early, one per press.
		if (Input.GetMouseButtonDown(0))
		{
			if (levelUpScreen != null)
			{
				StopLevelUpAnimation();
			}
			else if (leaderboardRewardScreen != null)
			{
				StopLeaderboardRewardAnimation();
			}
			else if (tournamentRewardScreen != null)
			{
				StopTournamentRewardAnimation();
			}
		}
	}

	/// <summary>
	/// A resume raises AppResume only after more than one second away. Example: paused at 100.0 and
	/// resumed at 100.6 gives 0.6, so nothing is raised; resumed at 105.0 gives 5.0, so AppResume
	/// is raised.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			appTimer = Time.realtimeSinceStartup;
		}
		else
		{
			if (Time.realtimeSinceStartup - appTimer > 1)
			{
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.AppResume));
			}
			// Reset on every resume so the next gap is measured from here.
			appTimer = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Runs on focus gain and loss alike because focusStatus is not read. It reloads the visible
	/// list only when no overlay is open and, for the active list, only when no result ticker is
	/// showing.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (dashboardNavigator.CurrentKey == DashboardScreenTypes.NONE)
		{
			if (gameScreenNavigator.CurrentKey == PlayMode.FriendMatch && !m_CurrentGamesPanel.GameTickerActive)
			{
				showGamePanel(PlayMode.FriendMatch);
			}
			else if (gameScreenNavigator.CurrentKey == PlayMode.PendingGame)
			{
				showGamePanel(PlayMode.PendingGame);
			}
		}
	}

	/// <summary>
	/// Switches the panel only, with no footer highlight, data request or analytics.
	/// </summary>
	public void ShowFriendlyMatchScreen() {
		gameScreenNavigator.ShowScreen(PlayMode.FriendMatch);
	}

	/// <summary>
	/// Re-requests data for the visible list. The tournament list is reloaded only when its panel
	/// is active, and the tournament match list is not reloaded here.
	/// </summary>
	public void CheckCurrentScreen()
	{
		if (gameScreenNavigator.CurrentKey == PlayMode.FriendMatch)
		{
			DashboardPanelEventHandler(this, new DashboardPanelEventArgs(PlayMode.FriendMatch));
		}
		else if (gameScreenNavigator.CurrentKey == PlayMode.PendingGame)
		{
			DashboardPanelEventHandler(this, new DashboardPanelEventArgs(PlayMode.PendingGame));
		}
		else if (gameScreenNavigator.CurrentKey == PlayMode.Tournament && m_TournamentGamesPanel.gameObject.activeSelf)
		{
			DashboardPanelEventHandler(this, new DashboardPanelEventArgs(PlayMode.Tournament));
		}
	}

	public void HideScreen(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Reactivates the whole dashboard, shows the footer, reloads the active list and refreshes the
	/// header from user.
	/// </summary>
	public void ShowActiveMatchesPanel() {
		this.gameObject.SetActive(true);
		m_FooterPanel.gameObject.SetActive(true);
		showGamePanel(PlayMode.FriendMatch);
		m_HeaderPanel.UpdatePlayer(user);
	}

	public void UpdateCounters(HTUser user)
	{
		m_FooterPanel.ActiveCounterUpdate(user.ActiveCount);
		m_FooterPanel.PendingCounterUpdate(user.PendingCount);
		m_FooterPanel.TournamentCounterUpdate(user.TournamentCount);
	}

	/// <summary>
	/// Receives the active matches. User is set before UpdateContent, and handlers are attached to
	/// the row panels that exist after that update.
	/// </summary>
	public void UpdateActiveMathes(List<HTMatch> _matches)
	{
		m_FooterPanel.gameObject.SetActive(true);
		gameScreenNavigator.ShowScreen(PlayMode.FriendMatch);
		m_CurrentGamesPanel.User = user;
		m_CurrentGamesPanel.UpdateContent(_matches);
		for (int i = 0; i < m_CurrentGamesPanel.CurrentGamePanels.Length; i++)
		{
			m_CurrentGamesPanel.CurrentGamePanels[i].OnNudgeHandler += nudgeOpponentHandler;
			m_CurrentGamesPanel.CurrentGamePanels[i].OnAcceptHandler += acceptMatchHandler;
			m_CurrentGamesPanel.CurrentGamePanels[i].OnAttackHandler += openGameHandler;
			m_CurrentGamesPanel.CurrentGamePanels[i].OnDefendHandler += openGameHandler;
			m_CurrentGamesPanel.CurrentGamePanels[i].OnWaitingHandler += getUnFinishMatchResultHandler;
			m_CurrentGamesPanel.CurrentGamePanels[i].OnResultHandler += activeMatchResultHandler;
			m_CurrentGamesPanel.CurrentGamePanels[i].OnOpponentDetailHander += getProfileHandler;

		}
		// Each list update is followed by a count request so the footer badges follow the new
		// data.
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.count_match));
		// Active match refresh
		if (activeMatchContentPosition != null)
		{
			// Restored only after UpdateContent has rebuilt the rows, and cleared so it is applied
			// once.
			m_CurrentGamesPanel.ContentPosition = activeMatchContentPosition.Value;
			activeMatchContentPosition = null;
		}
	}

	/// <summary>
	/// Receives the pending matches; it has no result or waiting handlers because those rows are
	/// not wired for them.
	/// </summary>
	public void UpdatePendingMatches(List<HTMatch> _matches)
	{
		m_FooterPanel.gameObject.SetActive(true);
		// Pending game refresh
		activeMatchContentPosition = null;
		gameScreenNavigator.ShowScreen(PlayMode.PendingGame);
		m_PendingGamesPanel.User = user;
		m_PendingGamesPanel.UpdateContent(_matches);
		for (int i = 0; i < m_PendingGamesPanel.CurrentGamePanels.Length; i++)
		{
			m_PendingGamesPanel.CurrentGamePanels[i].OnNudgeHandler += nudgeOpponentHandler;
			m_PendingGamesPanel.CurrentGamePanels[i].OnAcceptHandler += acceptMatchHandler;
			m_PendingGamesPanel.CurrentGamePanels[i].OnAttackHandler += openGameHandler;
			m_PendingGamesPanel.CurrentGamePanels[i].OnDefendHandler += openGameHandler;
			m_PendingGamesPanel.CurrentGamePanels[i].OnOpponentDetailHander += getProfileHandler;
		}
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.count_match));
	}

	/// <summary>
	/// Receives the tournament list and wires each tournament panel. WAITING_TO_START,
	/// OPEN_FOR_ENROL and PENDING_ENROLMENT ask for details; PLAYING and ENDED ask for the match
	/// list if joined, otherwise details. Other statuses do nothing.
	/// </summary>
	public void UpdateTournament(HTTournament[] _tournaments)
	{
		gameScreenNavigator.ShowScreen(PlayMode.Tournament);
		m_TournamentGamesPanel.UpdateContent(_tournaments);
		// This handler replaces the one set by the previous tournament update, so an expiry runs
		// it once.
		m_TournamentGamesPanel.MatchExpiredHandler = delegate(HTTournament tournament) {
			// If the expired tournament is the one open in details, that overlay is closed before
			// the list reloads.
			if (dashboardNavigator.CurrentKey == DashboardScreenTypes.TOURNAMENT_DETAILS && tournamentDetailsScreen.Tournament == tournament)
			{
				dashboardNavigator.ClearScreen();
			}
			showGamePanel(PlayMode.Tournament);
		};

		if (m_TournamentGamesPanel.TournamentMatchPanels != null)
		{
			for (int i = 0; i < m_TournamentGamesPanel.TournamentMatchPanels.Length; i++)
			{
				m_TournamentGamesPanel.TournamentMatchPanels[i].TournamentEventHandler += delegate(HTTournament tournament) {
					switch(tournament.Status)
					{
					case HTTournament.TournamentStatusType.WAITING_TO_START:
					case HTTournament.TournamentStatusType.OPEN_FOR_ENROL:
					case HTTournament.TournamentStatusType.PENDING_ENROLMENT:
						DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_tournament_details, tournament));
						break;
					case HTTournament.TournamentStatusType.ENDED:
					case HTTournament.TournamentStatusType.PLAYING:
						if (tournament.Joined)
						{
							DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.list_tournament_match, tournament));
						}
						else
						{
							DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_tournament_details, tournament));
						}
						break;
					}
				};
			}
		}

		// refresh tournament details screen data
		if (dashboardNavigator.CurrentKey == DashboardScreenTypes.TOURNAMENT_DETAILS && tournamentDetailsScreen.TournamentScreenNav == TournamentDetails.TournamentScreenNavs.SIGN_UP)
		{
			HTTournament tournament = System.Array.Find(_tournaments, t => {
				return t.TournamentID == tournamentDetailsScreen.Tournament.TournamentID;
			});
			if (tournament != null)
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_tournament_details, tournament));
		}

		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.count_match));
	}

	/// <summary>
	/// Row handlers forward the match; nudge, accept and open ignore the user argument.
	/// </summary>
	private void nudgeOpponentHandler(HTUser user, HTMatch match) {
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.nudge_opponent, match));
	}

	private void acceptMatchHandler(HTUser user, HTMatch match) {
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.accept_match, match));
	}

	private void openGameHandler(HTUser user, HTMatch match) {
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.open_game, match));
	}

	/// <summary>
	/// Unlike the other row handlers, this one forwards the user and ignores the match.
	/// </summary>
	private void getProfileHandler(HTUser user, HTMatch match) {
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.get_profile, user));
	}

	/// <summary>
	/// Saves the active list's scroll position before the request so the refreshed list can return
	/// to the same place.
	/// </summary>
	private void getUnFinishMatchResultHandler(HTUser user, HTMatch match) {
		if (gameScreenNavigator.CurrentKey == PlayMode.FriendMatch)
		{
			activeMatchContentPosition = m_CurrentGamesPanel.ContentPosition;
		}
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_unfinished_match_result, user, match));
	}

	/// <summary>
	/// A walked-over match is only acknowledged. Otherwise the result is requested first and then
	/// acknowledged, in that order.
	/// </summary>
	private void activeMatchResultHandler(HTUser user, HTMatch match) {
		if (gameScreenNavigator.CurrentKey == PlayMode.FriendMatch)
		{
			activeMatchContentPosition = m_CurrentGamesPanel.ContentPosition;
		}
		if (match.Status == HTMatch.MatchStatus.WALKED_OVER) {
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.acknowledge_match_end, match));
		} else {
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_match_result, match));
			DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.acknowledge_match_end, match));
		}
	}

	/// <summary>
	/// Tournament rows request only the result, with no acknowledgement and no scroll saving.
	/// </summary>
	private void tournamentMatchResultHandler(HTUser user, HTMatch match) {
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_match_result, match));
	}

	/// <summary>
	/// Opens the profile overlay on the player's own panel; ShowOpponentProfile does the same on
	/// the opponent panel.
	/// </summary>
	public void ShowUserProfile(HTUser _user)
	{
		// Profile Request
		dashboardNavigator.ShowScreen(DashboardScreenTypes.PROFILE);
		playerProfileScreen.ShowPanel(PlayerProfileScreen.ProfileScreenType.PLAYER_PROFILE, _user);
	}

	public void ShowOpponentProfile(HTUser _opponent)
	{
		// Opponent Profile Request
		dashboardNavigator.ShowScreen(DashboardScreenTypes.PROFILE);
		playerProfileScreen.ShowPanel(PlayerProfileScreen.ProfileScreenType.OPPONENT_PROFILE, _opponent);
	}

	/* Bottom area */
	public void ShowGameResult(HTMatch _match)
	{
		// The result ticker appears only on the active list or the tournament match list; on other
		// panels the result is dropped.
		if (gameScreenNavigator.CurrentKey == PlayMode.FriendMatch)
		{
			m_CurrentGamesPanel.ShowGameTicker(_match);
		}
		else if (gameScreenNavigator.CurrentKey == PlayMode.TournamentMatchList)
		{
			m_TournamentMatchListPanel.ShowGameTicker(_match);
		}
	}

	public void ShowRematchScreen(List<HTMatch> _matches){
		friendMatchScreen.ShowRematchPanel(_matches);
	}
	/* Bottom area END */

	public void ShowOpponentPastMatchesHistory(List<HTMatch> _matches, HTUser _opponent)
	{
		playerProfileScreen.ShowOpponentHistory(_opponent, _matches);
	}

	/// <summary>
	/// Passes only the player to the honours panel; htt is not read here.
	/// </summary>
	public void ShowHonours (HTTrophy[] htt,HTUser _player)
	{
		dashboardNavigator.ShowScreen (DashboardScreenTypes.HONOURS);
		playerProfileScreen.ShowPanel(PlayerProfileScreen.ProfileScreenType.HONOURS, _player);
	}

	/// <summary>
	/// Queued achievements are checked first. All other work happens only when no overlay is open
	/// and a match is given. A list refresh three seconds later is scheduled unless a ticker is
	/// showing or one is already pending; a count refresh is scheduled likewise. Example: two
	/// notifications one second apart start one refresh, not two.
	/// </summary>
	public void ShowNotification(NodeServer.Notification _notification, HTMatch _match, bool showPanel = false)
	{
		checkAchievementUnlock();
		if (dashboardNavigator.CurrentKey == DashboardScreenTypes.NONE && _match != null)
		{
			if (_notification != NodeServer.Notification.ACHIEVEMENT_UNLOCKED)
			{
				if (gameScreenNavigator.CurrentKey == PlayMode.FriendMatch)
				{
					if (!m_CurrentGamesPanel.GameTickerActive && updateActiveMatchRoutine == null)
					{
						updateActiveMatchRoutine = StartCoroutine(updateActiveMatch(3));
					}
				}
				else if (gameScreenNavigator.CurrentKey == PlayMode.TournamentMatchList && !m_TournamentMatchListPanel.GameTickerActive && updateActiveMatchRoutine == null)
				{
					// This refresh reuses updateActiveMatchRoutine, so it also clears that field
					// when done and shares the one-pending-refresh slot with the active list.
					updateActiveMatchRoutine = StartCoroutine(updateTournamentListMatch(3));
				}
			}

			// The banner is shown only when showPanel is true; otherwise it is hidden while the
			// refreshes still run.
			m_NotificationPanel.gameObject.SetActive(showPanel);
			if (showPanel)
				showNotificationPanel(_notification, _match);

			if (updateMatchCounterRoutine == null)
			{
				updateMatchCounterRoutine = StartCoroutine(updateMatchCounter(3));
			}
		}
	}

	/// <summary>
	/// Builds the banner text from the notification type and the opponent's team name, so _match
	/// and its Opponent must be set. Accepted and invitation notices also reload the pending list
	/// if it is showing, and other types use the enum name as text.
	/// </summary>
	private void showNotificationPanel(NodeServer.Notification _notification, HTMatch _match)
	{
		m_NotificationPanel.GetComponent<GEAnim>().MoveIn();
		switch (_notification)
		{
		case NodeServer.Notification.ATTACK_NOW:
			string _message = "Attack " + _match.Opponent.TeamName;
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			break;
		case NodeServer.Notification.DEFEND_NOW:
			_message = "Defend against " + _match.Opponent.TeamName;
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			break;
		case NodeServer.Notification.GOAL_MISSED:
			_message = "Goal against " + _match.Opponent.TeamName + " missed";
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			break;
		case NodeServer.Notification.GOAL_SCORED:
			_message = "Goal against " + _match.Opponent.TeamName + " scored";
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			break;
		case NodeServer.Notification.MATCH_ENDED:
			_message = "Match against " + _match.Opponent.TeamName + " ended";
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			break;
		case NodeServer.Notification.MATCH_ACCEPTED:
		case NodeServer.Notification.MATCH_ACCEPTED_DEFEND:
		case NodeServer.Notification.MATCH_ACCEPTED_ATTACK:
			_message = "Match against " + _match.Opponent.TeamName + " starts";
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			if (gameScreenNavigator.CurrentKey == PlayMode.PendingGame)
			{
				showGamePanel(PlayMode.PendingGame);
			}
			break;
		case NodeServer.Notification.INVITATION_TO_FRIENDLY:
			if (gameScreenNavigator.CurrentKey == PlayMode.PendingGame)
			{
				showGamePanel(PlayMode.PendingGame);
			}
			_message = "Match invitation against " + _match.Opponent.TeamName;
			m_NotificationPanel.GetComponentInChildren<Text>().text = _message;
			break;

		default:
			m_NotificationPanel.GetComponentInChildren<Text>().text = _match.Opponent.TeamName + " " + _notification.ToString();
			break;
		}

		// The banner dismisses itself after the ten-second countdown unless tapped or swiped
		// first; removeNotification stops this coroutine, so the handle must be set before any
		// dismissal can run. A countdown still running for an earlier banner is stopped first.
		if (notificationRoutine != null)
			StopCoroutine(notificationRoutine);
		notificationRoutine = StartCoroutine(notificationCountdown());
	}

	/// <summary>
	/// Pops the head of NotificationList if it is an achievement and shows a popup. The popup's
	/// removal callback checks again, so consecutive achievements show one after another. The chain
	/// stops at the first entry of another type, which is left in place.
	/// </summary>
	private void checkAchievementUnlock()
	{
		if (NotificationList != null && NotificationList.Count > 0 && NotificationList[0] == NodeServer.Notification.ACHIEVEMENT_UNLOCKED)
		{
			NotificationList.RemoveAt(0);
			AchievementPopup _achievementPopup = Instantiate(m_AchievementPopupScreen.gameObject).GetComponent<AchievementPopup>();
			_achievementPopup.OnRemoveHandler += delegate {
				checkAchievementUnlock();
			};
		}
	}

	/// <summary>
	/// Auto-dismisses the banner after ten seconds, sliding it out to the top by default.
	/// </summary>
	private IEnumerator notificationCountdown()
	{
		yield return new WaitForSeconds(10);
		removeNotification();
	}

	/// <summary>
	/// After the delay the dashboard switches to and reloads the active list, then frees the handle
	/// so a later notification can schedule again.
	/// </summary>
	private IEnumerator updateActiveMatch(int delay)
	{
		yield return new WaitForSeconds(delay);
		ShowActiveMatchesPanel();
		updateActiveMatchRoutine = null;
	}

	/// <summary>
	/// Same as updateActiveMatch but reloads the tournament match list; it clears the same shared
	/// handle.
	/// </summary>
	private IEnumerator updateTournamentListMatch(int delay)
	{
		yield return new WaitForSeconds(delay);
		showGamePanel(PlayMode.TournamentMatchList);
		updateActiveMatchRoutine = null;
	}

	/// <summary>
	/// The handle is cleared after the request, and a visible tournament list is reloaded too,
	/// since its counts may have changed.
	/// </summary>
	private IEnumerator updateMatchCounter(int delay)
	{
		yield return new WaitForSeconds(delay);
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.count_match));
		updateMatchCounterRoutine = null;
		if (gameScreenNavigator.CurrentKey == PlayMode.Tournament)
		{
			showGamePanel(PlayMode.Tournament);
		}
	}

	/// <summary>
	/// Resets the banner animation, sets the exit direction (the top by default, a screen edge
	/// after a swipe) and moves the panel and its children out; the completion hook set in
	/// initScreenNavigator then hides it.
	/// </summary>
	private void removeNotification(ePosMove moveTo = ePosMove.UpperCenter)
	{
		StopCoroutine(notificationRoutine);
		GEAnim geAnim = m_NotificationPanel.GetComponent<GEAnim>();
		geAnim.Reset();
		geAnim.m_MoveOut.MoveTo = moveTo;
		geAnim.MoveOut(eGUIMove.SelfAndChildren);
	}

	/// <summary>
	/// Opens the store at once and asks for its items; the listing is filled when ShowPlayStore
	/// receives the reply.
	/// </summary>
	private void showPlayStoreRequest()
	{
		playstoreScreen.ShowPanel();
		dashboardNavigator.ShowScreen(DashboardScreenTypes.PLAYSTORE);
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.store_list));
	}

	/// <summary>
	/// Fills the store. A pending stamina request opens item 0 and clears the flag; any other
	/// request opens the landing page.
	/// </summary>
	public void ShowPlayStore(Dictionary<HTStore.StoreType, List<HTStore>> _dict)
	{
		playstoreScreen.InitStoreListing(_dict);
		if (isAddStamina)
		{
			isAddStamina = false;
			playstoreScreen.ShowStoreItem(0, false);
		}
		else
		{
			playstoreScreen.ShowLanding();
		}
	}

	/// <summary>
	/// Shows the reward screen and registers this object so CloseDailyReward and RewardSelect come
	/// back here. The panel is filled only when the user has reward data.
	/// </summary>
	public void ShowDailyReward()
	{
		dailyRewardScreen = dashboardNavigator.ShowScreen(DashboardScreenTypes.DAILY_REWARD).ScreenElementInstance.GetComponent<DailyRewardScreen>();
		dailyRewardScreen.DailyRewardDelegate = this;
		if (user.DailyRewards != null)
			dailyRewardScreen.UpdatePanel(user);
	}

	public void ShowTournamentDetails(HTTournament htt)
	{
		showTournamentDetails(htt, TournamentDetails.TournamentScreenNavs.SIGN_UP);
	}

	/// <summary>
	/// The details screen is cached after the first call, so its handlers are attached once. Later
	/// calls only run Init on the cached screen with the new tournament and tab.
	/// </summary>
	private void showTournamentDetails(HTTournament htt, TournamentDetails.TournamentScreenNavs screenNavs)
	{
		if (tournamentDetailsScreen == null)
		{
			tournamentDetailsScreen = dashboardNavigator.ShowScreen(DashboardScreenTypes.TOURNAMENT_DETAILS).ScreenElementInstance.GetComponent<TournamentDetails>();
			tournamentDetailsScreen.Init(htt, user, screenNavs);
			tournamentDetailsScreen.OnCloseHandler += delegate {
				dashboardNavigator.ClearScreen();
				m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
				CheckCurrentScreen();
			};
			tournamentDetailsScreen.OnJoinHandler += delegate(HTTournament tournament) {
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.join_tournament, tournament));
			};
			tournamentDetailsScreen.OnLeagueTableRequestHandler += delegate(HTTournament tournament) {
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.get_league_table, tournament));
			};
			tournamentDetailsScreen.OnJoinedSuccess += delegate(HTTournament tournament) {
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs(MatchRequest.count_match));
			};
		}
		else
		{
			tournamentDetailsScreen.Init(htt, user, screenNavs);
		}
	}

	/// <summary>
	/// Needs the details screen to exist already, as it does after a join started from that screen.
	/// </summary>
	public void JoinTournamentResponse(HTTournament tournament)
	{
			tournamentDetailsScreen.Init(tournament, user, TournamentDetails.TournamentScreenNavs.JOIN_SUCCESS);
	}

	public void ShowTournamentMatches(HTTournament tournament)
	{
		gameScreenNavigator.ShowScreen(PlayMode.TournamentMatchList);
		m_FooterPanel.gameObject.SetActive(false);
		m_TournamentMatchListPanel.ShowPanel(tournament);
		for (int i = 0; i < m_TournamentMatchListPanel.CurrentGamePanels.Length; i++)
		{
			m_TournamentMatchListPanel.CurrentGamePanels[i].OnAttackHandler += openGameHandler;
			m_TournamentMatchListPanel.CurrentGamePanels[i].OnDefendHandler += openGameHandler;
			m_TournamentMatchListPanel.CurrentGamePanels[i].OnOpponentDetailHander += getProfileHandler;
			m_TournamentMatchListPanel.CurrentGamePanels[i].OnNudgeHandler += nudgeOpponentHandler;
			m_TournamentMatchListPanel.CurrentGamePanels[i].OnWaitingHandler += getUnFinishMatchResultHandler;
			m_TournamentMatchListPanel.CurrentGamePanels[i].OnResultHandler += tournamentMatchResultHandler;
		}
	}

	/// <summary>
	/// Opens details on the league table tab the first time; afterwards the cached screen switches
	/// to the table itself.
	/// </summary>
	public void ShowLeagueTable(HTTournament tournament)
	{
		if (tournamentDetailsScreen == null)
		{
			showTournamentDetails(tournament, TournamentDetails.TournamentScreenNavs.LEAGUE_TABLE);
		}
		else
		{
			tournamentDetailsScreen.ShowLeagueTable(tournament, user);
		}
	}

	public void ShowMigrationPopup()
	{
		ShowPopopOption(PopupType.FACEBOOK_MIGRATE);
	}

	/// <summary>
	/// The parameterless overload is chosen for calls with no argument and forwards a zero delay.
	/// </summary>
	public void ShowLevelUpAnimation() {
		ShowLevelUpAnimation(0.0f);
	}

	/// <summary>
	/// Ignored while an earlier delayed show is still waiting.
	/// </summary>
	public void ShowLevelUpAnimation(float delay = 0)
	{
		if (levelUpAnimationRoutine == null) {
			levelUpAnimationRoutine = StartCoroutine (showLevelUpAnimation (delay));
		}
	}

	/// <summary>
	/// After the delay the dashboard music pauses. An overlay still shown is replaced together with
	/// its timeout, and the new one reads "Level N" from user.Level (for example "Level 7") and
	/// starts a fresh ten-second timeout.
	/// </summary>
	private IEnumerator showLevelUpAnimation(float delay){
		yield return new WaitForSeconds (delay);

		MediaManager.Instance.PauseDashboardMusic();
		// A level-up overlay still shown gives way to the new one, and its timeout with it.
		if (levelUpScreen != null)
		{
			Destroy(levelUpScreen.gameObject);
			StopCoroutine(levelUpRoutine);
		}
		levelUpScreen = Instantiate(m_LevelUpScreen);
		levelUpScreen.LevelUp.text = "Level " + user.Level;
		MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.LEVEL_UP);
		levelUpRoutine = StartCoroutine(levelupHandler());

		// Cleared last, so a new level-up can be queued only after this overlay exists.
		levelUpAnimationRoutine = null;
	}

	/// <summary>
	/// Resumes music, removes the overlay and clears the field that Update checks, stops the
	/// timeout and reports RewardClaimed to the listener.
	/// </summary>
	private void StopLevelUpAnimation()
	{
		MediaManager.Instance.PlayDashboardMusic();
		Destroy(levelUpScreen.gameObject);
		levelUpScreen = null;
		StopCoroutine(levelUpRoutine);
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.RewardClaimed));
	}

	/// <summary>
	/// Same flow as the level-up overlay but with no delay or replacement step; the level-up sound
	/// is reused and the timeout is ten seconds.
	/// </summary>
	public void ShowLeaderboardRewardAnimation(HTReward htr)
	{
		MediaManager.Instance.PauseDashboardMusic();
		leaderboardRewardScreen = Instantiate(m_LeaderboardRewardScreen);
		leaderboardRewardScreen.SetType(htr);
		MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.LEVEL_UP);
		leaderboardRewardRoutine = StartCoroutine(showLeaderboardRewardAnimation());
	}

	private IEnumerator showLeaderboardRewardAnimation()
	{
		yield return new WaitForSeconds(10);
		StopLeaderboardRewardAnimation();
	}

	private void StopLeaderboardRewardAnimation()
	{
		MediaManager.Instance.PlayDashboardMusic();
		Destroy(leaderboardRewardScreen.gameObject);
		leaderboardRewardScreen = null;
		StopCoroutine(leaderboardRewardRoutine);
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.RewardClaimed));
	}

	/// <summary>
	/// Same flow as the leaderboard reward, with its own field and timeout handle.
	/// </summary>
	public void ShowTournamentRewardAnimation(HTReward htr)
	{
		MediaManager.Instance.PauseDashboardMusic();
		tournamentRewardScreen = Instantiate(m_TournamentRewardScreen);
		tournamentRewardScreen.SetType(htr);
		MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.LEVEL_UP);
		tournamentRewardRoutine = StartCoroutine(showTournamentRewardAnimation());
	}

	private IEnumerator showTournamentRewardAnimation()
	{
		yield return new WaitForSeconds(10);
		StopTournamentRewardAnimation();
	}

	private void StopTournamentRewardAnimation()
	{
		MediaManager.Instance.PlayDashboardMusic();
		Destroy(tournamentRewardScreen.gameObject);
		tournamentRewardScreen = null;
		StopCoroutine(tournamentRewardRoutine);
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(DashboardScreenEventArgs.RequestTypes.RewardClaimed));
	}

	/// <summary>
	/// The type is stored before the popup shows so the Yes button acts on it; NONE keeps the
	/// previous message. Any open overlay is cleared behind the popup.
	/// </summary>
	public void ShowPopopOption(PopupType type)
	{
		popupType = type;
		if (type == PopupType.EXIT_APP)
		{
			m_TPopupMessage.text = exitMessage;
		}
		else if (type == PopupType.FACEBOOK_MIGRATE)
		{
			m_TPopupMessage.text = migrateMessage;
		}
		else if (type == PopupType.RESET_ACCOUNT)
		{
			m_TPopupMessage.text = resetMessage;
		}
		m_PExitAppPopup.SetActive(true);
		dashboardNavigator.ClearScreen();
	}

	/// <summary>
	/// Pairs row i of each list with entry i of the user's matching list, so the panels must be in
	/// the same order and be no more numerous than those lists; tournament rows refresh themselves
	/// with no argument.
	/// </summary>
	public void UpdateOpponentOnlineStatus()
	{
		if (m_CurrentGamesPanel.CurrentGamePanels != null)
		{
			for (int i = 0; i < m_CurrentGamesPanel.CurrentGamePanels.Length; i++)
			{
				m_CurrentGamesPanel.CurrentGamePanels[i].UpdatePlayerOnline(user.ActiveMatches[i].Opponent);
			}
		}

		if (m_PendingGamesPanel.CurrentGamePanels != null)
		{
			for (int i = 0; i < m_PendingGamesPanel.CurrentGamePanels.Length; i++)
			{
				m_PendingGamesPanel.CurrentGamePanels[i].UpdatePlayerOnline(user.PendingMatches[i].Opponent);
			}
		}

		if (m_TournamentMatchListPanel.CurrentGamePanels != null)
		{
			for (int i = 0; i < m_TournamentMatchListPanel.CurrentGamePanels.Length; i++)
			{
				m_TournamentMatchListPanel.CurrentGamePanels[i].UpdatePlayerOnline();
			}
		}
	}
	/// <summary>
	/// An empty array raises CloseBanner at once so the flow goes on without showing anything. The
	/// detail button closes the banner and opens the store; the tournament link string is not read
	/// and always leads to the tournament list.
	/// </summary>
	public void ShowBanner(HTBanner[] htb)
	{
		if (htb.Length > 0) {
			bannerScreen = dashboardNavigator.ShowScreen (DashboardScreenTypes.BANNER).ScreenElementInstance.GetComponent<BannerScreen> ();
			bannerScreen.Init (htb);

			bannerScreen.OnCloseHandler += delegate {
				dashboardNavigator.ClearScreen();
				m_FooterPanel.HighlightCurrentList (DashboardFooterPanel.CurrentPanel.restore);
				CheckCurrentScreen ();
				DashboardScreenEventHandler(this, new DashboardScreenEventArgs (DashboardScreenEventArgs.RequestTypes.CloseBanner));
			};
			bannerScreen.OnBannerDetailClick += delegate {
				dashboardNavigator.ClearScreen();
				m_FooterPanel.HighlightCurrentList (DashboardFooterPanel.CurrentPanel.restore);
				CheckCurrentScreen ();
				showPlayStoreRequest();
				m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.none);
			};
			bannerScreen.OnTournamentLinkClick += delegate (string tournamentLink) {
				dashboardNavigator.ClearScreen ();
				showGamePanel(PlayMode.Tournament);
			};
		} else {
			DashboardScreenEventHandler (this, new DashboardScreenEventArgs (DashboardScreenEventArgs.RequestTypes.CloseBanner));
		}
			
	}

	#region DailyRewardScreenDelegate implementation

	/// <summary>
	/// Closes the reward overlay and reloads the list underneath, like the other close handlers.
	/// </summary>
	public void CloseDailyReward()
	{
		dashboardNavigator.ClearScreen();
		m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
		CheckCurrentScreen();
	}

	/// <summary>
	/// The claim request carries no index; the selected index is not read.
	/// </summary>
	public void RewardSelect(int index)
	{
		DashboardScreenEventHandler(this, new DashboardScreenEventArgs(AccountRequest.claim_reward));
	}

	#endregion

	#region IScreenSettingDelegate implementation

	/// <summary>
	/// The property setter applies the music and sound volumes before the update request is raised.
	/// </summary>
	public void UpdateSettingRequest (DeviceSettingData data)
	{
		DeviceSetting = data;
		DashboardScreenEventHandler (this, new DashboardScreenEventArgs (DashboardScreenEventArgs.RequestTypes.UpdateSetting));
	}

	/// <summary>
	/// Only asks for confirmation; the reset request itself is raised by the popup's Yes button.
	/// </summary>
	public void ResetAccountRequest ()
	{
		gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Menu_Reset_Account);
		ShowPopopOption (PopupType.RESET_ACCOUNT);
	}

	public void CloseSetting ()
	{
		dashboardNavigator.ClearScreen();
		m_FooterPanel.HighlightCurrentList(DashboardFooterPanel.CurrentPanel.restore);
		CheckCurrentScreen();
	}
	#endregion

	/* private methods */
	private void showGamePanel(PlayMode playMode) {
		switch (playMode) {
		case PlayMode.FriendMatch:
			m_FooterPanel.HighlightCurrentList (DashboardFooterPanel.CurrentPanel.active_match_list);
			break;
		case PlayMode.PendingGame:
			m_FooterPanel.HighlightCurrentList (DashboardFooterPanel.CurrentPanel.pending_match_list);
			break;
		case PlayMode.Leaderboard:
			m_FooterPanel.HighlightCurrentList (DashboardFooterPanel.CurrentPanel.leaderboard);
			break;
		case PlayMode.Tournament:
			m_FooterPanel.HighlightCurrentList (DashboardFooterPanel.CurrentPanel.tournament);
			break;
		}
		gameScreenNavigator.ShowScreen(playMode);
		DashboardPanelEventHandler(this, new DashboardPanelEventArgs(playMode));
		trackPlayModeScreen ();
	}

	/// <summary>
	/// Reports the current list panel; the tournament match list and other keys report nothing.
	/// </summary>
	private void trackPlayModeScreen() {
		switch (gameScreenNavigator.CurrentKey) {
		case PlayMode.FriendMatch:
			gaTracker.TrackScreen (GATracker.GoogleAnalyticScreen.Active_Match);
			break;
		case PlayMode.PendingGame:
			gaTracker.TrackScreen (GATracker.GoogleAnalyticScreen.Pending_Match);
			break;
		case PlayMode.Tournament:
			gaTracker.TrackScreen (GATracker.GoogleAnalyticScreen.Tournament);
			break;
		}
	}

	/* coroutines */
	private IEnumerator swipeHandler() {
		while (true) {
			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					switch (touch.phase) {
					case TouchPhase.Began:
						isSwipe = true;
						fingerStartTime = Time.time;
						fingerStartPos = touch.position;
						break;

					case TouchPhase.Canceled:
						isSwipe = false;
						break;

					case TouchPhase.Ended:
						float gestureTime = Time.time - fingerStartTime;
						float gestureDist = (touch.position - fingerStartPos).magnitude;
				
						// isSwipe turns false on a cancelled touch, so a cancelled gesture cannot
						// end in a swipe.
						if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
						{
							Vector2 direction = touch.position - fingerStartPos;
							Vector2 swipeType = Vector2.zero;

							if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
							{
								// the swipe is horizontal:
								swipeType = Vector2.right * Mathf.Sign(direction.x);
							}
							else
							{
								// the swipe is vertical:
								swipeType = Vector2.up * Mathf.Sign(direction.y);
							}
				
							if (swipeType.x != 0.0f && m_NotificationPanel.activeSelf)
							{
								if (swipeType.x > 0.0f)
								{
									// MOVE RIGHT
									removeNotification(ePosMove.RightScreenEdge);
								}
								else
								{
									// MOVE LEFT
									removeNotification(ePosMove.LeftScreenEdge);
								}
							}
						}
						break;
						
					}
					
				}
			}
			// Yielding 0 resumes on the next frame.
			yield return 0;
		}
	}

	/// <summary>
	/// Dismisses the level-up overlay if no tap or back key has done so within ten seconds.
	/// </summary>
	private IEnumerator levelupHandler()
	{
		yield return new WaitForSeconds(10);
		StopLevelUpAnimation();
	}

	/// <summary>
	/// Satisfies the interface's gameObject member with this component's own GameObject.
	/// </summary>
	GameObject IDashboardScreen.gameObject {
		get {
			return base.gameObject;
		}
	}

}
