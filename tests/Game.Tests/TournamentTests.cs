/*
 * Drives the game client through GameHarness to check the tournament screens end to end, then
 * checks single tournament components on their own. Every end-to-end test starts from
 * tournaments(), which opens the tab and waits for seven cards. Helpers then find a card by
 * tournament id, open its details and join, each waiting on a visible text or active panel before
 * the next click, because a click on an object not yet built would miss. Results are read back as
 * message counts (Received), last payloads (LastSent), live components and on-screen texts. The
 * rule tests build one component with EngineHost.Build, feed it hand-made HTTournament values and
 * read the button, status or countdown text it shows.
 */
using System.Collections.Generic;
using PELLAVEL.Extension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Tournaments: the card list, details with rules and rewards, joining, the league table, tournament matches.</summary>
public class TournamentTests
{
	/// <summary>
	/// Path prefix that scopes a lookup to the instantiated details screen, so its child texts are
	/// read as Details + child name.
	/// </summary>
	const string Details = "m_TournamentDetailsScreen(Clone)/";

	// A new player on the tournament tab, with the tutorial skipped and the banner closed.
	static GameHarness tournaments(string team)
	{
		// A fresh player on the dashboard; every test that uses this helper gets its own harness
		// and disposes it.
		var game = GameHarness.Dashboard(team);
		game.Run("click m_BTournament");
		// Seven is the size of the tournament list these tests expect, so the tab counts as loaded
		// only once all cards exist.
		Assert.True(game.TickUntil(() => cards()?.Length == 7));
		game.Wait(0.5f);
		return game;
	}

	// The card's one shown button.
	internal static string button(TournamentMatchPanel card)
	{
		// Checked in this order and the first active one wins; null means none is shown. Every
		// card must have all five children, or Find returns null and .gameObject throws.
		foreach (string b in new[] { "m_BPlay", "m_BJoin", "m_BWaiting", "m_BLocked", "m_BEnded" })
		{
			if (card.transform.Find(b).gameObject.activeSelf) return b;
		}
		return null;
	}

	/// <summary>
	/// Null while no TournamentGamesPanel is live, so callers use ?. before Length. Tests compare
	/// the returned array by reference to tell a refreshed list from the old one.
	/// </summary>
	static TournamentMatchPanel[] cards()
	{
		TournamentGamesPanel panel = GameHarness.Live<TournamentGamesPanel>();
		return panel != null ? panel.TournamentMatchPanels : null;
	}

	// The cards share one name; the one to click is renamed after its tournament's id.
	static void clickCard(GameHarness game, int id, string button)
	{
		// Every card with the matching id gets the new name; if none matches, the click path names
		// no object.
		foreach (TournamentMatchPanel card in cards())
		{
			if (card.TournamentMatch.TournamentID == id) card.gameObject.name = "card" + id;
		}
		game.Run("click card" + id + "/" + button);
	}

	static void openDetails(GameHarness game, int id, string button)
	{
		clickCard(game, id, button);
		// Text stays null until the element exists, so a non-null status means the details screen
		// has finished loading.
		Assert.True(game.TickUntil(() => GameHarness.Text(Details + "m_TournamentSignupPanel/m_EnrollmentStatus") != null));
		game.Wait(0.5f);
	}

	static void join(GameHarness game, int id)
	{
		// Opens the details from the card's own Join button before pressing the Join on the signup
		// panel.
		openDetails(game, id, "m_BJoin");
		game.Run("click m_TournamentSignupPanel/m_BJoin");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_TournamentJoinSuccessPanel")));
		game.Wait(1.5f);
	}

	[Fact]
	public void TheListShowsEachKindOfCardWithItsCountdown()
	{
		using (var game = tournaments("Rovers"))
		{
			// Opening the tab sends exactly one list request.
			Assert.Equal(1, game.Received("list_tournament"));
			var shown = new Dictionary<string, string>();
			foreach (TournamentMatchPanel card in cards())
			{
				// Keyed by tournament name, with the value being the shown button and the ending
				// text joined by a space, for example "m_BJoin CLOSING IN 00:09:..." for Rookie
				// Cup.
				shown[card.TournamentMatch.Name] = button(card) + " " + card.transform.Find("m_TEndingTime").GetComponent<Text>().text;
			}
			Assert.StartsWith("m_BJoin CLOSING IN 00:09:", shown["Rookie Cup"]);
			Assert.Equal("m_BJoin CLOSING IN 1 DAY", shown["Pro League"]);
			Assert.Equal("m_BLocked LOCKED", shown["Masters Cup"]);
			Assert.StartsWith("m_BLocked STARTING IN 04:59:", shown["Spring Cup"]);
			Assert.Equal("m_BLocked ENROLMENT STARTING IN 1 DAY", shown["Winter Cup"]);
			Assert.Equal("m_BEnded ENDED", shown["Autumn Cup"]);
			HTTournament rookie = cards()[0].TournamentMatch;
			int before = rookie.CountDown.HoursToSeconds();
			game.Wait(3);
			// Three seconds of game time must take two or three seconds off the countdown, as
			// HoursToSeconds counts it; the range allows for a tick landing on either side of a
			// second.
			Assert.InRange(before - rookie.CountDown.HoursToSeconds(), 2, 3);
			// The card's text is rebuilt from the current countdown, not left at the value it
			// first showed.
			Assert.Equal("CLOSING IN " + rookie.CountDown, cards()[0].transform.Find("m_TEndingTime").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void AListReplyWithARunningTournamentWhoseCountdownIsUpIsRequestedAgain()
	{
		using (var game = GameHarness.Dashboard("Rovers"))
		{
			// This list reaches the client first and answers the tab's request.
			game.Post("/_emit", "{\"event\":\"tournament_list\",\"data\":{\"list\":[{\"id\":4,\"name\":\"Masters Cup\",\"minlevel\":1,\"fee\":10,\"feeunit\":\"COIN\",\"status\":\"PLAYING\",\"joined\":0,\"countdown\":\"00:00:00\"}]}}");
			// Real time, not game time, so the emitted event can arrive before the tab is clicked.
			System.Threading.Thread.Sleep(500);
			game.Run("click m_BTournament");
			Assert.True(game.TickUntil(() => game.Received("list_tournament") == 2 && cards()?.Length == 7, 5));
		}
	}

	[Fact]
	public void DetailsShowTheSignUpPageRulesAndRewardsAndCloseGoesBack()
	{
		using (var game = tournaments("Rovers"))
		{
			openDetails(game, 1, "m_BJoin");
			// The details request carries the tournament id as the string "1".
			Assert.Equal("1", (string)game.LastSent("get_tournament_details")["tournamentid"]);
			Assert.Equal("JOIN NOW", GameHarness.Text(Details + "m_EnrollmentStatus"));
			Assert.Equal("10", GameHarness.Text(Details + "m_CurrencyRequired"));
			Assert.Equal("≥LVL1", GameHarness.Text(Details + "m_RequiredLvl"));
			// The countdown ticks while shown, so only its prefix and minutes are checked.
			Assert.True(game.TickUntil(() => GameHarness.Text(Details + "m_Countdown").StartsWith("CLOSING IN 00:09:")));
			game.Run("click m_BRules");
			Assert.Equal("TOURNAMENT RULES", GameHarness.Text(Details + "m_TitleHeader"));
			Assert.StartsWith("Every player meets every other", GameHarness.Text(Details + "m_RuleContent"));
			game.Run("click m_TournamentRulesPanel/m_BBack");
			game.Run("click m_BRewards");
			Assert.Equal("TOURNAMENT REWARDS", GameHarness.Text(Details + "m_TitleHeader"));
			Assert.Equal("500 COIN", GameHarness.Text(Details + "m_ChampionReward"));
			// Consolation placements and rewards are indexed separately: placement 0 reads "2:"
			// and reward 1 reads "125 COIN".
			Assert.Equal("2:", GameHarness.Text(Details + "m_ConsolationPlacements0"));
			Assert.Equal("125 COIN", GameHarness.Text(Details + "m_ConsolationRewards1"));
			game.Run("click m_TournamentRewardPanel/m_BBack");
			Assert.True(GameHarness.Active("m_TournamentSignupPanel"));
			game.Run("click " + Details + "m_BClose");
			// Closing the details goes back to the list and requests it a second time.
			Assert.True(game.TickUntil(() => !GameHarness.Active("m_TournamentDetailsScreen(Clone)") && game.Received("list_tournament") == 2));
		}
	}

	[Fact]
	public void AfterSeveralListUpdatesAnExpiryReloadsTheListOnce()
	{
		using (var game = tournaments("Rovers"))
		{
			// Two extra reloads, each waiting for a new card array, so earlier lists have been
			// replaced before the expiry.
			for (int i = 0; i < 2; i++)
			{
				TournamentMatchPanel[] before = cards();
				game.Run("click m_BTournament");
				Assert.True(game.TickUntil(() => cards() != before && cards()?.Length == 7));
				game.Wait(0.5f);
			}
			int reloads = 0;
			// Counts only tournament-mode dashboard events raised after the subscription.
			GameHarness.Live<DashboardScreen>().DashboardPanelEventHandler += (s, e) => { if (e.PlayModeType == DashboardScreen.PlayMode.Tournament) reloads++; };
			// One second left, so the next ticks reach zero.
			cards()[0].TournamentMatch.CountDown = "00:00:01";
			Assert.True(game.TickUntil(() => reloads > 0));
			// Exactly one reload: cards from the replaced lists must not also fire on expiry.
			Assert.Equal(1, reloads);
		}
	}

	[Fact]
	public void JoiningTakesTheFeeAndDoneShowsThePlayerWaiting()
	{
		using (var game = tournaments("Rovers"))
		{
			join(game, 1);
			// The join request names the tournament as the string "1".
			Assert.Equal("1", (string)game.LastSent("join_tournament")["tournament"]);
			Assert.Equal("10 COIN DEDUCTED", GameHarness.Text(Details + "m_Deduction"));
			Assert.StartsWith("TOURNAMENT STARTING IN", GameHarness.Text(Details + "m_CountdownInfo"));
			// The list behind the panel counts the same tournament down: still one second a second.
			int left = cards()[0].TournamentMatch.CountDown.HoursToSeconds();
			game.Wait(3);
			Assert.InRange(left - cards()[0].TournamentMatch.CountDown.HoursToSeconds(), 2, 3);
			// 290 coins shown: the fee of 10 taken from the new player's 300.
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TCoin") == "290"));
			// Baseline taken before Done, so the check below proves that Done triggers a new
			// count_match.
			int counts = game.Received("count_match");
			game.Run("click m_BDone");
			Assert.Equal("STARTING SOON", GameHarness.Text(Details + "m_EnrollmentStatus"));
			Assert.True(GameHarness.Active("m_TournamentSignupPanel/m_BWaiting"));
			Assert.True(game.TickUntil(() => game.Received("count_match") > counts));
			// The server state lists this player among the first tournament's players.
			Assert.Contains(game.MyId(), game.State()["tournaments"][0]["players"].ToJsonString());
		}
	}

	[Fact]
	public void TooLowALevelCannotJoinAndTooLittleCashGetsTheServersMessage()
	{
		using (var game = tournaments("Rovers"))
		{
			openDetails(game, 2, "m_BJoin");
			// Tournament 2 requires level 5, above a new player's level, so the status and locked
			// button replace Join.
			Assert.Equal("DID NOT QUALIFY", GameHarness.Text(Details + "m_EnrollmentStatus"));
			Assert.Equal("≥LVL5", GameHarness.Text(Details + "m_RequiredLvl"));
			Assert.True(GameHarness.Active("m_TournamentSignupPanel/m_BLocked"));
			Assert.False(GameHarness.Active("m_TournamentSignupPanel/m_BJoin"));
			TournamentMatchPanel[] before = cards();
			game.Run("click " + Details + "m_BClose");
			// The refreshed list's cards, not the ones it replaces.
			Assert.True(game.TickUntil(() => game.Received("list_tournament") == 2 && cards() != before && cards()?.Length == 7));
			game.Wait(0.5f);
			openDetails(game, 3, "m_BJoin");
			game.Run("click m_TournamentSignupPanel/m_BJoin");
			// Tournament 3 is refused by the server, and its message is shown as is.
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TMessage") == "Not enough cash!"));
			// Exactly one join request, and it was for tournament 3.
			Assert.Equal(1, game.Received("join_tournament"));
			Assert.Equal("3", (string)game.LastSent("join_tournament")["tournament"]);
			Assert.False(GameHarness.Active("m_TournamentJoinSuccessPanel"));
		}
	}

	[Fact]
	public void TheLeagueTableShowsTheStandingsWithMyRow()
	{
		using (var game = tournaments("Rovers"))
		{
			// Before joining, my row is unranked; after joining, in the same details screen, it shows my rank.
			openDetails(game, 1, "m_BJoin");
			game.Run("click m_BLeagueTable");
			// Before joining, my placement shows "-" and the table has been requested once.
			Assert.True(game.TickUntil(() => GameHarness.Text("m_PersonalLeagueData/m_TPlacement") == "-" && game.Received("get_league_table") == 1));
			game.Wait(0.5f);
			game.Run("click m_TournamentLeagueTable/m_BBack");
			game.Run("click m_TournamentSignupPanel/m_BJoin");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_TournamentJoinSuccessPanel")));
			game.Wait(1.5f);
			game.Run("click m_BDone");
			game.Run("click m_BLeagueTable");
			Assert.True(game.TickUntil(() => game.Received("get_league_table") == 2));
			// The second table request names the tournament as "1".
			Assert.Equal("1", (string)game.LastSent("get_league_table")["tournament_id"]);
			Assert.True(game.TickUntil(() => GameHarness.Text("m_PersonalLeagueData/m_TTeam_Name") == "Rovers"));
			// After joining, my row shows rank 4 and the table has four active rows.
			Assert.Equal("#4", GameHarness.Text("m_PersonalLeagueData/m_TPlacement"));
			Assert.Equal(4, rows());
			game.Run("click m_TournamentLeagueTable/m_BBack");
			Assert.True(GameHarness.Active("m_TournamentSignupPanel"));
		}
	}

	/// <summary>
	/// Counts active row clones under the live league table; inactive rows are left out. A live
	/// TournamentLeagueTable must exist, or the call throws.
	/// </summary>
	internal static int rows()
	{
		int n = 0;
		foreach (Transform t in GameHarness.Live<TournamentLeagueTable>().GetComponentsInChildren<Transform>())
		{
			if (t.name == "m_LeagueDataReference(Clone)" && t.gameObject.activeInHierarchy) n++;
		}
		return n;
	}

	[Fact]
	public void AJoinedPlayerPlaysATournamentMatchAndTheEndPushLeavesIt()
	{
		using (var game = tournaments("Rovers"))
		{
			join(game, 1);
			// The status is set to PLAYING before the details close, so the list fetched on close
			// shows the Play button.
			game.Post("/_tournament", "{\"id\":1,\"status\":\"PLAYING\"}");
			game.Run("click m_BDone");
			game.Run("click " + Details + "m_BClose");
			Assert.True(game.TickUntil(() => cards()?.Length == 7 && cards()[0].TournamentMatch.Status == HTTournament.TournamentStatusType.PLAYING));
			game.Wait(0.5f);
			clickCard(game, 1, "m_BPlay");
			// The match list for the tournament has three game panels.
			Assert.True(game.TickUntil(() => GameHarness.Live<TournamentMatchListPanel>()?.CurrentGamePanels?.Length == 3));
			Assert.Equal("Rookie Cup", GameHarness.Text("m_TournamentMatchListPanel/m_Title"));
			// A match notification refreshes the list while shown: one card per match still.
			int asked = game.Received("get_tournament_details");
			game.Post("/_emit", "{\"event\":\"notification\",\"data\":{\"code\":\"MATCH_ENDED\",\"params\":{\"opponent\":\"u1001\"}}}");
			Assert.True(game.TickUntil(() => game.Received("get_tournament_details") > asked));
			game.Wait(1);
			// After the refresh there are still three MatchPanels under the match list, not the
			// old ones plus new copies.
			Assert.Equal(3, GameHarness.Find<Transform>("m_TournamentMatchPanel(Clone)").parent.GetComponentsInChildren<MatchPanel>().Length);
			game.Wait(0.5f);
			game.Run("click m_BAttack");
			Assert.True(game.TickUntil(() => GameHarness.Live<MatchScreen>() != null));
			// The match opens with matchtype TOURNAMENT.
			Assert.Equal("TOURNAMENT", (string)game.LastSent("open_game")["matchtype"]);
			// Ending the tournament mid-match shows a popup; confirming it leaves the match screen
			// for the dashboard.
			game.Post("/_tournament", "{\"id\":1,\"status\":\"ENDED\"}");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_PopupMessage")));
			game.Run("click m_PopupMessageButton");
			Assert.True(game.TickUntil(() => GameHarness.Live<MatchScreen>() == null && GameHarness.Live<DashboardScreen>() != null));
		}
	}
}

/// <summary>The rules the tournament screens rest on: a card's button from status and joined, the level check, the countdown titles.</summary>
public class TournamentRuleTests
{
	[Fact]
	public void ACardsButtonFollowsTheStatusAndWhetherThePlayerJoined()
	{
		using (var game = new GameHarness())
		{
			var card = EngineHost.Build("card", "TournamentMatchPanel").GetComponent<TournamentMatchPanel>();
			// Each row holds a status, whether the player joined, and the button expected to show.
			var expected = new (HTTournament.TournamentStatusType, bool, string)[]
			{
				(HTTournament.TournamentStatusType.PENDING_ENROLMENT, false, "m_BLocked"),
				(HTTournament.TournamentStatusType.OPEN_FOR_ENROL, false, "m_BJoin"),
				(HTTournament.TournamentStatusType.OPEN_FOR_ENROL, true, "m_BWaiting"),
				(HTTournament.TournamentStatusType.WAITING_TO_START, false, "m_BLocked"),
				(HTTournament.TournamentStatusType.WAITING_TO_START, true, "m_BWaiting"),
				(HTTournament.TournamentStatusType.PLAYING, false, "m_BLocked"),
				(HTTournament.TournamentStatusType.PLAYING, true, "m_BPlay"),
				(HTTournament.TournamentStatusType.ENDED, true, "m_BEnded"),
				(HTTournament.TournamentStatusType.NO_SEASON, false, "m_BLocked"),
			};
			foreach (var (status, joined, b) in expected)
			{
				card.UpdateGame(new HTTournament { Status = status, Joined = joined, CountDown = "01:00:00" });
				// Status and joined are put on both sides so that a failure message names the
				// failing row.
				Assert.Equal(status + " " + joined + " " + b, status + " " + joined + " " + TournamentTests.button(card));
			}
		}
	}

	[Fact]
	public void OnlyAPlayerAtTheMinimumLevelGetsTheJoinButton()
	{
		using (var game = new GameHarness())
		{
			var signup = EngineHost.Build("signup", "TournamentSignup").GetComponent<TournamentSignup>();
			var tournament = new HTTournament { Status = HTTournament.TournamentStatusType.OPEN_FOR_ENROL, MinLevel = 5, CountDown = "01:00:00", Description = "" };
			// Level 4 is one below the minimum of 5 and must get the locked button; level 5 meets
			// it and gets Join.
			foreach (var (level, status, b) in new[] { (4, "DID NOT QUALIFY", "m_BLocked"), (5, "JOIN NOW", "m_BJoin") })
			{
				var user = new HTUser("Rovers") { Level = level };
				signup.InitSignup(tournament, user);
				Assert.Equal(status, signup.transform.Find("m_EnrollmentStatus").GetComponent<Text>().text);
				Assert.True(signup.transform.Find(b).gameObject.activeSelf);
			}
		}
	}

	[Fact]
	public void TheJoinedPanelCountsTheTournamentDownOnItsOwn()
	{
		using (var game = new GameHarness())
		{
			var panel = EngineHost.Build("joined", "TournamentJoinSuccess").GetComponent<TournamentJoinSuccess>();
			var tournament = new HTTournament { CountDown = "00:01:00", Fee = 10 };
			panel.InitPanel(tournament);
			game.Wait(2.5f);
			// From 00:01:00, 2.5 seconds give two whole seconds, 00:00:58, written back into the
			// tournament itself.
			Assert.Equal("00:00:58", tournament.CountDown);
			Assert.Equal("TOURNAMENT STARTING IN \n00:00:58", panel.transform.Find("m_CountdownInfo").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void ListsLeftWithoutCardsCountDownWithoutErrors()
	{
		using (var game = new GameHarness())
		{
			// The extra lines in the spec give the panel its scroll view and content transform.
			var games = EngineHost.Build("games", "TournamentGamesPanel\nm_SVTournamentPanels: ScrollRect\nm_SVTournamentPanels.content: RectTransform").GetComponent<TournamentGamesPanel>();
			game.Wait(0.1f);
			games.UpdateContent(new[] { new HTTournament { Status = HTTournament.TournamentStatusType.OPEN_FOR_ENROL, CountDown = "01:00:00" } });
			// An empty update after a one-card list must leave no countdown running against
			// removed cards.
			games.UpdateContent(new HTTournament[0]);
			// A tournament whose matches are not loaded yet.
			var list = EngineHost.Build("list", "TournamentMatchListPanel\nm_TournamentMatchesContainer: ScrollRect\nm_TournamentMatchesContainer.content: RectTransform").GetComponent<TournamentMatchListPanel>();
			list.ShowPanel(new HTTournament { Name = "Rookie Cup", Status = HTTournament.TournamentStatusType.PLAYING, CountDown = "01:00:00" });
			game.Wait(1.5f);
			// The check reads the harness output, so any logged exception fails the test.
			Assert.DoesNotContain("Exception", game.Output);
			Assert.Empty(list.CurrentGamePanels);
		}
	}

	[Fact]
	public void TheLeagueTableKeepsOneRowPerOpponentAndBackWorksOnceShown()
	{
		using (var game = new GameHarness())
		{
			EngineHost.Build("MediaManager", "MediaManager");
			var table = EngineHost.Build("table", "TournamentLeagueTable").GetComponent<TournamentLeagueTable>();
			int back = 0;
			table.OnBackHandler += () => back++;
			// One row object serves as the personal row and both opponent rows.
			var row = new LeagueScoreboard("1", null, "Rovers", "0", "0", "0", "0", "0", "0", "0");
			var tournament = new HTTournament { PersonalScoreboard = row, OtherScoreboards = new[] { row, row } };
			// First shown without back navigation, then updated with it.
			table.Init(tournament, false);
			game.Wait(0.2f);
			table.Init(tournament, true);
			game.Wait(0.2f);
			// Two rows, one per opponent entry, with the personal row not counted.
			Assert.Equal(2, TournamentTests.rows());
			game.Run("click m_BBack");
			// Back fires its handler once, after the second Init enabled it.
			Assert.Equal(1, back);
		}
	}

	[Fact]
	public void TheCountdownTitleNamesTheNextStepInDaysOrTime()
	{
		var t = new HTTournament { Status = HTTournament.TournamentStatusType.OPEN_FOR_ENROL, CountDown = "00:09:30" };
		Assert.Equal("CLOSING IN 00:09:30", t.ExpiringTimeTitle);
		t.NextDate = "02";
		// A NextDate of "02" replaces the time with a day count, "2 DAY".
		Assert.Equal("CLOSING IN 2 DAY", t.ExpiringTimeTitle);
		t.NextDate = null;
		t.Status = HTTournament.TournamentStatusType.PENDING_ENROLMENT;
		Assert.Equal("ENROLMENT STARTING IN 00:09:30", t.ExpiringTimeTitle);
		t.Status = HTTournament.TournamentStatusType.WAITING_TO_START;
		Assert.Equal("STARTING IN 00:09:30", t.ExpiringTimeTitle);
		t.Status = HTTournament.TournamentStatusType.PLAYING;
		// A PLAYING tournament reads LOCKED until the player has joined, then ENDING IN.
		Assert.Equal("LOCKED", t.ExpiringTimeTitle);
		t.Joined = true;
		Assert.Equal("ENDING IN 00:09:30", t.ExpiringTimeTitle);
		t.Status = HTTournament.TournamentStatusType.ENDED;
		Assert.Equal("ENDED", t.ExpiringTimeTitle);
		t.NextAction = HTTournament.NextActionType.ENROLMENTSTART;
		// An ended tournament whose next action is ENROLMENTSTART shows the enrolment countdown
		// instead of ENDED.
		Assert.Equal("ENROLMENT STARTING IN 00:09:30", t.ExpiringTimeTitle);
	}
}
