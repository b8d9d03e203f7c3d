/*
 * Drives the dashboard and match screens with randomly generated fake users, matches, tournaments,
 * store items and rewards, answering each screen event locally instead of waiting for a server
 * reply. Start builds the dashboard. Opening a game destroys the dashboard and builds a match
 * screen, and exiting the match screen does the reverse. Screen events flow into three handlers,
 * and each one replies by calling methods on the screen that raised the event. The quiz built in
 * showMatchScreen and the rewards list built in newRewards are shared state that the answer and
 * reward-claim handlers read later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using GameFootball.Novice;

// This script is to test the dashboard and match screens with fake data without login to the app.
// It works in the editor.
// Drag this script to any GameObject that is the direct child of the GameObject named Main,
// then play the project in editor.
// You can change the values inside this script to what you want.
public class UnitTestMain : MonoBehaviour
{
	/// <summary>
	/// Built once in Start and reused for every dashboard and match screen, so its random stats
	/// stay the same across screen switches.
	/// </summary>
	HTUser user;
	/// <summary>
	/// Replaced by each showDashboard call; after removeDashboard it still refers to the destroyed
	/// view, which the UnityEngine.Object comparison in Update detects.
	/// </summary>
	IDashboardScreen dashboardScreenInstance;
	/// <summary>
	/// Null until the first game is opened; the tournament coroutine and the match event handler
	/// both read it.
	/// </summary>
	IMatchScreen matchScreenInstance;
	List<HTMatch> friendMatches;
	List<HTMatch> pendingMatches;
	/// <summary>
	/// Filled by newRewards and drained one entry per claim by checkRewards.
	/// </summary>
	List<HTReward> rewards;
	/// <summary>
	/// Rebuilt on each showMatchScreen call; the order of its Options decides the outcome in the
	/// SelectAnswer case.
	/// </summary>
	HTQuiz quiz;
	Coroutine tournamentEndedRoutine;
	/// <summary>
	/// Assigned as Trophies to the tester and to every user built with setTrophy, and returned as
	/// the honours list by newTrophiesRecord.
	/// </summary>
	HTTrophy [] htt = 
	{
		new HTTrophy ("trophy/trophy1unlock", 1, "Trophy 1"),
		new HTTrophy ("trophy/greytournament2", 1, "?"),
		new HTTrophy ("trophy/trophy3unlock", 10, "?"),
		new HTTrophy ("trophy/greytournament4", 100, "Trophy 4"),
		new HTTrophy ("trophy/greytournament5", 999, "Trophy 5"),
		new HTTrophy ("trophy/greyshoe", 99, "Golden Shoe"),
		new HTTrophy ("trophy/gloveunlock", 9, "Golden Glove"),
		new HTTrophy ("trophy/4to10th_Medal", 9, "Golden Glove"),
		new HTTrophy ("trophy/11to50th_Medal", 9, "Golden Glove"),
		new HTTrophy ("trophy/51to100th_Medal", 9, "Golden Glove")
	};
	/// <summary>
	/// Performs the same setup as showDashboard and also mutes the music, so changes to
	/// subscriptions or to the default tab must be made in both places.
	/// </summary>
	void Start ()
	{
		// Play without BGM
		MediaManager.Instance.MusicVolume = 0.0f;

		// Test data. You can change it to what you want.
		user = newUser ("tester", true);

		// Instantiate dashboard from factory / prefab
		dashboardScreenInstance = new DashboardViewFactory ().View;
		// Both handlers are removed again in removeDashboard before the view is destroyed.
		dashboardScreenInstance.DashboardScreenEventHandler += new System.EventHandler<DashboardScreenEventArgs> (onDashboardScreenEventHandler);
		dashboardScreenInstance.DashboardPanelEventHandler += new System.EventHandler<DashboardPanelEventArgs> (onDashboardPanelEvent);
		dashboardScreenInstance.User = user;

		// Default display of Friend Match tab
		dashboardScreenInstance.UpdateActiveMathes (newMatches (HTMatch.MatchType.FRIENDLY));
	}

	void Update ()
	{
		// Only fires when 1 is released while Left Ctrl is still held. GetKeyUp is true for a
		// single frame, so each press triggers one notification.
		// Nothing is shown while the dashboard is destroyed for the match screen.
		if (Input.GetKey (KeyCode.LeftControl) && Input.GetKeyUp ("1") && (Object)dashboardScreenInstance != null)
		{
			// Replaces the dashboard's notification list each time it runs, so repeated presses do
			// not build up entries.
			newAchievementUnlock ();
		}
	}

	/// <summary>
	/// Called on ExitScreen after removeMatchScreen; it gets a fresh view from the factory with a
	/// new random friendly match list and reuses the same user.
	/// </summary>
	void showDashboard ()
	{
		dashboardScreenInstance = new DashboardViewFactory ().View;
		dashboardScreenInstance.DashboardScreenEventHandler += new System.EventHandler<DashboardScreenEventArgs> (onDashboardScreenEventHandler);
		dashboardScreenInstance.DashboardPanelEventHandler += new System.EventHandler<DashboardPanelEventArgs> (onDashboardPanelEvent);
		dashboardScreenInstance.User = user;
		// Default display of Friend Match tab
		dashboardScreenInstance.UpdateActiveMathes (newMatches (HTMatch.MatchType.FRIENDLY));
	}

	/// <summary>
	/// Unsubscribes before Destroy so the discarded view can no longer call into this script; the
	/// field is left pointing at the destroyed object.
	/// </summary>
	void removeDashboard ()
	{
		dashboardScreenInstance.DashboardScreenEventHandler -= onDashboardScreenEventHandler;
		dashboardScreenInstance.DashboardPanelEventHandler -= onDashboardPanelEvent;
		Destroy (dashboardScreenInstance.gameObject);
	}

	/// <summary>
	/// Builds a match screen for the chosen match and picks the first section from its status:
	/// WAITING_FOR_ATTACK opens the wheel, WAITING_FOR_DEFEND goes straight to the quiz with
	/// SpinCode set to ATTACK, and any other status gets no initial section call.
	/// </summary>
	void showMatchScreen (HTMatch match)
	{
		matchScreenInstance = new MatchScreenFactory ().View;
		matchScreenInstance.User = user;
		matchScreenInstance.MatchDetail = match;

		// Set the quiz
		quiz = new HTQuiz ();
		quiz.Question = "question";
		// Position matters here: the SelectAnswer case treats index 0 as correct, 1 and 2 as
		// wrong, and 3 as the tournament-ended case, so reordering these strings changes every
		// outcome.
		quiz.Options = new string[] {
			"correct answer",
			"wrong answer",
			"empty",
			"tournament ended"
		};
		// An empty array rather than null, so the quiz offers no cheats.
		quiz.CheatsAllow = new CheatElement[] { };
		quiz.HasPowerShot = "0";

		// Decide which section to show
		if (match.Status == HTMatch.MatchStatus.WAITING_FOR_ATTACK)
		{
			matchScreenInstance.UpdateScreen (MatchScreen.MatchScreenType.OpenWheel, match);
			// Only tournament matches start the three-second timer that shows the tournament-ended
			// message.
			if (match.Type == HTMatch.MatchType.TOURNAMENT)
				tournamentEndedCountdown ();
		}
		else if (match.Status == HTMatch.MatchStatus.WAITING_FOR_DEFEND)
		{
			match.SpinCode = HTMatch.SpinEvent.ATTACK;
			matchScreenInstance.UpdateQuizScreen (MatchScreen.MatchScreenType.Quiz, quiz);
		}
		// Subscribed after the initial UpdateScreen or UpdateQuizScreen call, so only events
		// raised after that point reach onMatchScreenEventHandler.
		matchScreenInstance.OnScreenEventUpdate += new System.EventHandler<MatchScreenEventArgs> (onMatchScreenEventHandler);
	}

	void tournamentEndedCountdown ()
	{
		// The handle is kept so removeMatchScreen can stop the routine if the screen closes within
		// the three seconds.
		tournamentEndedRoutine = StartCoroutine (tournamentEndedEnumerator ());
	}

	/// <summary>
	/// Runs as a coroutine on this MonoBehaviour; removeMatchScreen stops it, so the message only
	/// lands on the match screen it was started for.
	/// </summary>
	IEnumerator tournamentEndedEnumerator ()
	{
		// WaitForSeconds counts scaled time, so the message waits longer when Time.timeScale is
		// below 1.
		yield return new WaitForSeconds (3.0f);

		matchScreenInstance.ShowTournamentMessage ();
	}

	/// <summary>
	/// Leaves matchScreenInstance pointing at the destroyed view until the next showMatchScreen
	/// call replaces it.
	/// </summary>
	void removeMatchScreen ()
	{
		matchScreenInstance.OnScreenEventUpdate -= onMatchScreenEventHandler;
		if (tournamentEndedRoutine != null)
			StopCoroutine (tournamentEndedRoutine);
		Destroy (matchScreenInstance.gameObject);
	}

	/// <summary>
	/// Runs three independent switches over the same event args, so a single event can trigger an
	/// account reply, a match reply and a RewardClaimed step together; a value that matches no case
	/// falls to default and does nothing.
	/// </summary>
	void onDashboardScreenEventHandler (object sender, DashboardScreenEventArgs e)
	{
		switch (e.AccountRequestType)
		{
			case NodeServer.AccountRequest.get_profile:
				dashboardScreenInstance.ShowUserProfile (e.User);
				break;
			case NodeServer.AccountRequest.list_honour:
				dashboardScreenInstance.ShowHonours (newTrophiesRecord (), e.User);
				break;
			case NodeServer.AccountRequest.get_reward:
				// get_reward only refills the rewards list and plays the level-up animation; the
				// rewards themselves are shown one at a time later, through RewardClaimed.
				newRewards ();
				break;
			case NodeServer.AccountRequest.store_list:
				dashboardScreenInstance.ShowPlayStore (newPlayStoreRecord ());
				break;
			default:
				break;
		}

		switch (e.MatchRequestType)
		{
			case NodeServer.MatchRequest.get_match_result:
				dashboardScreenInstance.ShowGameResult (e.Match);
				break;
			// create_match_random gets no reply.
			case NodeServer.MatchRequest.create_match_random:
				break;
			case NodeServer.MatchRequest.rematch_list:
				// Random.Range with int arguments excludes the upper bound, so 1 to 9 rematch
				// entries are created; for example, a roll of 4 yields four matches with status
				// NONE.
				int randomRematch = Random.Range (1, 10);
				List<HTMatch> rematches = new List<HTMatch> (randomRematch);
				for (int i = 0; i < randomRematch; ++i)
				{
					rematches.Add (newMatch (HTMatch.MatchStatus.NONE));
				}

				dashboardScreenInstance.ShowRematchScreen (rematches);
				break;
			case NodeServer.MatchRequest.join_tournament:
				dashboardScreenInstance.JoinTournamentResponse (e.Tournament);
				break;
			case NodeServer.MatchRequest.get_tournament_details:
				dashboardScreenInstance.ShowTournamentDetails (e.Tournament);
				break;
			case NodeServer.MatchRequest.list_tournament_match:
				dashboardScreenInstance.ShowTournamentMatches (e.Tournament);
				break;
			case NodeServer.MatchRequest.open_game:
				// The dashboard is destroyed before the match screen is created, so its field
				// refers to a destroyed object until ExitScreen rebuilds it.
				removeDashboard ();
				showMatchScreen (e.Match);
				break;
			default:
				break;
		}

		switch (e.RequestType)
		{
			case DashboardScreenEventArgs.RequestTypes.RewardClaimed:
				checkRewards ();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Refills the tab chosen on the dashboard panel; PendingGame and Leaderboard receive no data,
	/// and any other mode is ignored.
	/// </summary>
	void onDashboardPanelEvent (object _sender, DashboardPanelEventArgs e)
	{
		switch (e.PlayModeType)
		{
			case DashboardScreen.PlayMode.FriendMatch:
				dashboardScreenInstance.UpdateActiveMathes (newMatches (HTMatch.MatchType.FRIENDLY));
				break;
			case DashboardScreen.PlayMode.PendingGame:
				break;
			case DashboardScreen.PlayMode.Tournament:
				// One tournament per status, with joined and not-joined variants for the middle
				// statuses; newTournamentMatch gives matches only to the joined PLAYING entry.
				HTTournament [] tournaments = {
					newTournamentMatch (HTTournament.TournamentStatusType.PENDING_ENROLMENT, false),
					newTournamentMatch (HTTournament.TournamentStatusType.OPEN_FOR_ENROL, false),
					newTournamentMatch (HTTournament.TournamentStatusType.OPEN_FOR_ENROL, true),
					newTournamentMatch (HTTournament.TournamentStatusType.WAITING_TO_START, false),
					newTournamentMatch (HTTournament.TournamentStatusType.WAITING_TO_START, true),
					newTournamentMatch (HTTournament.TournamentStatusType.PLAYING, false),
					newTournamentMatch (HTTournament.TournamentStatusType.PLAYING, true),
					newTournamentMatch (HTTournament.TournamentStatusType.ENDED, false)
				};
				dashboardScreenInstance.UpdateTournament (tournaments);
				break;
			case DashboardScreen.PlayMode.Leaderboard:
				break;
		}
	}

	/// <summary>
	/// Advances the fake match flow: Spin reopens the wheel, ShowCategory lists five categories,
	/// CategorySelect shows the quiz from showMatchScreen, SelectAnswer grades the answer by option
	/// position, and ExitScreen returns to the dashboard.
	/// </summary>
	void onMatchScreenEventHandler (object _sender, MatchScreenEventArgs e)
	{
		switch (e.Type)
		{
			case MatchScreen.MatchScreenEventType.Spin:
				// Edits the screen's own MatchDetail and passes it back, so every spin reports
				// ATTACK.
				matchScreenInstance.MatchDetail.SpinCode = HTMatch.SpinEvent.ATTACK;
				matchScreenInstance.MatchDetail.WheelSpinDuration = 5;
				matchScreenInstance.UpdateScreen (MatchScreen.MatchScreenType.OpenWheel, matchScreenInstance.MatchDetail);
				break;
			case MatchScreen.MatchScreenEventType.ShowCategory:
				// Marks the tester as the attacker before the categories are shown.
				matchScreenInstance.IsAttacker = true;
				matchScreenInstance.MatchDetail.QuestionCategories = new List<JSONObject> ()
				{
					new JSONObject (new Dictionary<string, string> () { { "id", "1" }, { "name", "JERSEY" } }),
					new JSONObject (new Dictionary<string, string> () { { "id", "2" }, { "name", "CLUB" } }),
					new JSONObject (new Dictionary<string, string> () { { "id", "3" }, { "name", "COMPETITION" } }),
					new JSONObject (new Dictionary<string, string> () { { "id", "4" }, { "name", "PLAYER" } }),
					new JSONObject (new Dictionary<string, string> () { { "id", "5" }, { "name", "MANAGER" } })
				};
				matchScreenInstance.UpdateScreen (MatchScreen.MatchScreenType.Category, matchScreenInstance.MatchDetail);
				break;
			case MatchScreen.MatchScreenEventType.CategorySelect:
				matchScreenInstance.UpdateQuizScreen (MatchScreen.MatchScreenType.Quiz, quiz);
				break;
			case MatchScreen.MatchScreenEventType.SelectAnswer:
				// FindIndex compares the strings by value. An answer that matches no option gives
				// -1, which sets AnswerCorrect to false and falls through every branch without any
				// response. For example, selecting "wrong answer" gives 1, so AnswerCorrect is
				// false and ShowAnswerResponse(false) is called.
				int optionIndex = System.Array.FindIndex (quiz.Options, t => t == e.Quiz.SelectedOption);
				quiz.AnswerCorrect = optionIndex == 0;
				if (optionIndex == 0) // First object is the correct answer
				{
					matchScreenInstance.ShowAnswerResponse (true);
				}
				else if (optionIndex == 1) // Second object is the wrong answer
				{
					matchScreenInstance.ShowAnswerResponse (false);
				}
				else if (optionIndex == 2)
				{
					matchScreenInstance.ShowAnswerResponse (false);
				}
				else if (optionIndex == 3)
				{
					// Index 3 shows the tournament message only for tournament matches; in any
					// other match it counts as a wrong answer.
					if (matchScreenInstance.MatchDetail.Type == HTMatch.MatchType.TOURNAMENT)
						matchScreenInstance.ShowTournamentMessage ();
					else
						matchScreenInstance.ShowAnswerResponse (false);
				}
				break;
			case MatchScreen.MatchScreenEventType.ExitScreen:
				// Tears the match screen down and rebuilds the dashboard, the reverse of the
				// open_game path.
				removeMatchScreen ();
				showDashboard ();
				break;
		}
	}

	#region testdata

	/// <summary>
	/// Int ranges exclude the maximum, so StaminaCurrent is 0 to 4 against StaminaTotal 5, Level is
	/// 1 to 98, and ExpPoint always stays below ExpPointMax 10000.
	/// </summary>
	HTUser newUser (string name, bool setTrophy = false)
	{
		HTUser _user = new HTUser (name);
		_user.Cash = Random.Range (0, 9999);
		_user.Coin = Random.Range (0, 9999);
		_user.Level = Random.Range (1, 99);
		_user.ExpPoint = Random.Range (0, 9999);
		_user.ExpPointMax = 10000;
		_user.StaminaCurrent = Random.Range (0, 5);
		_user.StaminaTotal = 5;
		_user.TotalMatchWin = Random.Range (0, 999);
		_user.TotalMatchDraw = Random.Range (0, 999);
		_user.TotalMatchLose = Random.Range (0, 999);
		if (setTrophy)
		{
			_user.Trophies = htt;
		}
		return _user;
	}

	/// <summary>
	/// Each match gets a new random opponent with trophies and a new game record; ExpiredTime,
	/// Title and LapsedTime are fixed, so tournament matches also carry the Friendly Home title.
	/// </summary>
	HTMatch newMatch (HTMatch.MatchStatus status, bool actionNeed = false, HTMatch.MatchType matchType = HTMatch.MatchType.FRIENDLY)
	{
		HTMatch _match = new HTMatch ();
		_match.GameRecord = newGameRecord ();
		_match.Opponent = newUser ("opponent", true);
		_match.Status = status;
		_match.ExpiredTime = "00:01:00";
		_match.Title = "Friendly Home";
		_match.ActionNeed = actionNeed;
		_match.Type = matchType;
		_match.LapsedTime = 90;

		return _match;
	}

	/// <summary>
	/// Five matches, one per listed status, with ActionNeed false only for ENDED; only the first
	/// two statuses lead showMatchScreen to an initial section.
	/// </summary>
	List<HTMatch> newMatches (HTMatch.MatchType matchType)
	{
		return new List<HTMatch> () {
			newMatch (HTMatch.MatchStatus.WAITING_FOR_ATTACK, true, matchType),
			newMatch (HTMatch.MatchStatus.WAITING_FOR_DEFEND, true, matchType),
			newMatch (HTMatch.MatchStatus.ENDED, false, matchType),
			newMatch (HTMatch.MatchStatus.ATTACKING, true, matchType),
			newMatch (HTMatch.MatchStatus.DEFENDING, true, matchType)
		};
	}

	/// <summary>
	/// Builds a tournament whose Name is the status text, with random reward amounts and
	/// scoreboards; Matches is set only when the tournament is joined and PLAYING.
	/// </summary>
	HTTournament newTournamentMatch (HTTournament.TournamentStatusType status, bool joined = false)
	{
		// Upper bounds are exclusive, so Random.Range(900, 1001) gives 900 to 1000 inclusive and
		// the last tier gives 0 to 80.
		TournamentReward [] tournamentRewards = {
			new TournamentReward ("CHAMPION", Random.Range (900, 1001), HTTournament.FeeUnitType.COIN, string.Empty, "* The trophy icon will be displayed in your player profile"),
			new TournamentReward ("2ND PLACE", Random.Range (400, 501), HTTournament.FeeUnitType.COIN),
			new TournamentReward ("3RD PLACE", Random.Range (200, 301), HTTournament.FeeUnitType.COIN),
			new TournamentReward ("4 - 10TH PLACE", Random.Range (100, 201), HTTournament.FeeUnitType.COIN),
			new TournamentReward ("11 - 50TH PLACE", Random.Range (80, 101), HTTournament.FeeUnitType.COIN),
			new TournamentReward ("51 - 100TH PLACE", Random.Range (0, 81), HTTournament.FeeUnitType.COIN)
		};

		// Each random number becomes text by concatenation with string.Empty, and one value is
		// prefixed with "-" so it reads as a negative number.
		LeagueScoreboard personalScoreboard = new LeagueScoreboard (
                                                   "1", null, "PLAYER", string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                                                   string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                                                   string.Empty + Random.Range (0, 100), "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100)
		);

		// The first constructor argument differs per entry and is not in ascending order.
		LeagueScoreboard [] otherScoreboards = {
			new LeagueScoreboard ("2", null, "OPPONENT1",
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100)),
			new LeagueScoreboard ("3", null, "OPPONENT2",
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100)),
			new LeagueScoreboard ("10", null, "OPPONENT3",
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100)),
			new LeagueScoreboard ("8", null, "OPPONENT4",
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100)),
			new LeagueScoreboard ("990", null, "OPPONENT5",
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100)),
			new LeagueScoreboard ("250", null, "OPPONENT6",
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100), string.Empty + Random.Range (0, 100),
                               "-" + Random.Range (0, 100), string.Empty + Random.Range (0, 100))
		};

		HTTournament _tournament = new HTTournament ();
		_tournament.Rules = "Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book. It has survived not only five centuries, but also the leap into electronic typesetting, remaining essentially unchanged. It was popularised in the 1960s with the release of Letraset sheets containing Lorem Ipsum passages, and more recently with desktop publishing software like Aldus PageMaker including versions of Lorem Ipsum.";

		_tournament.Status = status;
		// Built without trophies, unlike the opponents in matches.
		_tournament.Opponent = newUser ("opponent");
		_tournament.ExpiredTime = "00:01:00";
		_tournament.CountDown = "00:00:10"; // countdown that app will manage. 
		_tournament.Title = "Tournament Title";
		_tournament.Name = status.ToString ();
		_tournament.MinLevel = 1;
		_tournament.Fee = 100;
		_tournament.FeeUnit = HTTournament.FeeUnitType.CASH;
		_tournament.Joined = joined;

		// Both conditions are needed; every other tournament keeps whatever Matches value
		// HTTournament starts with.
		if (joined && status == HTTournament.TournamentStatusType.PLAYING)
		{
			_tournament.Matches = newMatches (HTMatch.MatchType.TOURNAMENT).ToArray ();
		}

		_tournament.Rewards = tournamentRewards;
		_tournament.PersonalScoreboard = personalScoreboard;
		_tournament.OtherScoreboards = otherScoreboards;

		return _tournament;
	}

	/// <summary>
	/// Start, end and duration are fixed, OpponentScore is random from 0 to 9, and Status is always
	/// win.
	/// </summary>
	HTGameRecord newGameRecord ()
	{
		HTGameRecord _record = new HTGameRecord ();
		_record.Duration = 100;
		_record.Started = "2016-08-01 00:00";
		_record.Ended = "2016-08-02 00:00";
		_record.OpponentScore = Random.Range (0, 10);
		_record.Status = HTGameRecord.GameStatus.win;
		// The ?? keeps any Tickers value HTGameRecord already supplies; otherwise it fills three
		// rows, each holding a time and a label.
		_record.Tickers = _record.Tickers ?? new string [,] {{"00:00", "game start"}, {"45:00", "game pause"}, {"90:00", "game ended"}};		
		return _record;
	}

	HTTrophy [] newTrophiesRecord ()
	{
		// Returns the shared array reference itself, the same one held in the users' Trophies.
		return htt;
	}

	/// <summary>
	/// Builds four items each for cash, coin and stamina, plus four bundles. Each price is the
	/// currency code, a space, a whole number from 1 to 99 and ".00", for example "MYR 42.00".
	/// </summary>
	Dictionary<HTStore.StoreType, List<HTStore>> newPlayStoreRecord ()
	{
		string _currency = "MYR";
		Dictionary<HTStore.StoreType, List<HTStore>> _stores = new Dictionary<HTStore.StoreType, List<HTStore>> ();

		List<HTStore> _storeCashList = new List<HTStore> ();
		List<HTStore> _storeCoinList = new List<HTStore> ();
		List<HTStore> _storeStaminaList = new List<HTStore> ();
		List<HTStore> _storeBundleList = new List<HTStore> ();

		// Cash
		_storeCashList.Add (new HTStore ("Cash Item 1", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeCashList.Add (new HTStore ("Cash Item 2", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeCashList.Add (new HTStore ("Cash Item 3", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeCashList.Add (new HTStore ("Cash Item 4", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));

		// Coin
		_storeCoinList.Add (new HTStore ("Coin Item 1", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeCoinList.Add (new HTStore ("Coin Item 2", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeCoinList.Add (new HTStore ("Coin Item 3", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeCoinList.Add (new HTStore ("Coin Item 4", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));

		// Stamina
		_storeStaminaList.Add (new HTStore ("Stamina Item 1", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeStaminaList.Add (new HTStore ("Stamina Item 2", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeStaminaList.Add (new HTStore ("Stamina Item 3", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));
		_storeStaminaList.Add (new HTStore ("Stamina Item 4", _currency + " " + Random.Range (1, 100) + ".00", "Consumable", "android.test.purchased"));

		// Bundle
		Dictionary<HTStore.StoreType, string> _changeSet = new Dictionary<HTStore.StoreType, string> ();
		// Each bundle's change set lists what it grants by store type, and the bundles differ in
		// which types they include.
		_changeSet.Add (HTStore.StoreType.CASH, "" + Random.Range (0, 10001));
		_changeSet.Add (HTStore.StoreType.COIN, "" + Random.Range (0, 1001));
		_changeSet.Add (HTStore.StoreType.STAMINA, "" + Random.Range (0, 100));
		_storeBundleList.Add (new HTStore ("Bundle Item 1", _currency + " " + Random.Range (1, 100) + ".00", _changeSet, "Consumable", "android.test.purchased"));

		// A new dictionary is made for each bundle, so no two bundles share one instance.
		_changeSet = new Dictionary<HTStore.StoreType, string> ();
		_changeSet.Add (HTStore.StoreType.CASH, "" + Random.Range (0, 10001));
		_changeSet.Add (HTStore.StoreType.COIN, "" + Random.Range (0, 1001));
		_storeBundleList.Add (new HTStore ("Bundle Item 2", _currency + " " + Random.Range (1, 100) + ".00", _changeSet, "Consumable", "android.test.purchased"));

		_changeSet = new Dictionary<HTStore.StoreType, string> ();
		_changeSet.Add (HTStore.StoreType.COIN, "" + Random.Range (0, 1001));
		_changeSet.Add (HTStore.StoreType.STAMINA, "" + Random.Range (0, 100));
		_storeBundleList.Add (new HTStore ("Bundle Item 3", _currency + " " + Random.Range (1, 100) + ".00", _changeSet, "Consumable", "android.test.purchased"));

		_changeSet = new Dictionary<HTStore.StoreType, string> ();
		_changeSet.Add (HTStore.StoreType.CASH, "" + Random.Range (0, 10001));
		_storeBundleList.Add (new HTStore ("Bundle Item 4", _currency + " " + Random.Range (1, 100) + ".00", _changeSet, "Consumable", "android.test.purchased"));

		// Dictionary.Add throws on a duplicate key, so each store type must be added only once.
		_stores.Add (HTStore.StoreType.CASH, _storeCashList);
		_stores.Add (HTStore.StoreType.COIN, _storeCoinList);
		_stores.Add (HTStore.StoreType.STAMINA, _storeStaminaList);
		_stores.Add (HTStore.StoreType.BUNDLE, _storeBundleList);

		return _stores;
	}

	/// <summary>
	/// Replaces any unclaimed rewards with five new ones: three weekly rewards, then two tournament
	/// rewards. checkRewards hands them out in that order.
	/// </summary>
	void newRewards ()
	{
		rewards = new List<HTReward> ();
		rewards.Add (new HTReward (HTReward.RewardTypes.WEEKLY_GOAL_SAVED, HTReward.TopWeeklyRewards.REWARD_COINS, Random.Range (10, 9999), Random.Range (1, 5)));
		rewards.Add (new HTReward (HTReward.RewardTypes.WEEKLY_GOAL_SCORER, HTReward.TopWeeklyRewards.REWARD_STAMINA, Random.Range (10, 9999), Random.Range (1, 5)));
		rewards.Add (new HTReward (HTReward.RewardTypes.WEEKLY_MOST_WINS, HTReward.TopWeeklyRewards.REWARD_CASH, Random.Range (10, 9999), Random.Range (1, 5)));
		// Tournament rewards pass -1 where the weekly rewards pass Random.Range(1, 5).
		HTReward tReward = new HTReward ("TOURNAMENT 1", "trophy/shoeunlocklabel", HTReward.RewardTypes.TOURNAMENT, HTReward.TopWeeklyRewards.REWARD_COINS, Random.Range (0, 1001), -1);
		tReward.TournamentCategory = "GOLDENBOOT";
		rewards.Add (tReward);
		HTReward tReward2 = new HTReward ("TOURNAMENT 1", "trophy/trophy1unlock", HTReward.RewardTypes.TOURNAMENT, HTReward.TopWeeklyRewards.REWARD_COINS, Random.Range (0, 1001), -1);
		tReward2.TournamentCategory = "1";
		rewards.Add (tReward2);

		// Fake level up
		dashboardScreenInstance.ShowLevelUpAnimation ();
	}

	/// <summary>
	/// Each claim shows and removes only the first reward, so five claims empty the list and any
	/// further claim does nothing.
	/// </summary>
	void checkRewards ()
	{
		if (rewards.Count > 0)
		{
			// The reward type chooses between the tournament and leaderboard animations.
			if (rewards [0].RewardType == HTReward.RewardTypes.TOURNAMENT)
				dashboardScreenInstance.ShowTournamentRewardAnimation (rewards [0]);
			else
				dashboardScreenInstance.ShowLeaderboardRewardAnimation (rewards [0]);
			rewards.RemoveAt (0);
		}
	}

	/// <summary>
	/// Sets the notification list to a single ACHIEVEMENT_UNLOCKED entry, then shows that
	/// notification, passing null as the second argument.
	/// </summary>
	void newAchievementUnlock ()
	{
		List<NodeServer.Notification> notifications = new List<NodeServer.Notification> ();
		notifications.Add (NodeServer.Notification.ACHIEVEMENT_UNLOCKED);
		dashboardScreenInstance.NotificationList = notifications;
		dashboardScreenInstance.ShowNotification (NodeServer.Notification.ACHIEVEMENT_UNLOCKED, null);
	}

	#endregion
}
