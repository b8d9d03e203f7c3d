/*
 * Checks the profile, head-to-head history, honours, achievements, leaderboard and reward
 * celebrations after playing matches that the server is told to end with chosen scores. quickMatch
 * starts a match, backs out and hands it to end. end maps the player's and the opponent's goals
 * onto host and guest and returns the opponent's id. mine picks the player's match out of all
 * matches in server state. The last tests drive AccountModel without the UI, calling its private
 * socket handlers by reflection with hand-written JSON.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Profiles, head-to-head history, honours, achievements, the leaderboard and the reward celebrations.</summary>
public class ProfileTests
{
	/// <summary>
	/// Path prefix of the profile screen clone, shared by every profile lookup.
	/// </summary>
	const string Profile = "m_PlayerProfileScreen(Clone)/";

	// My newest match (stand-ins play tournament fixtures among themselves meanwhile).
	static JsonNode mine(GameHarness game)
	{
		string id = game.MyId();
		JsonNode last = null;
		// Later entries replace earlier ones, so the last match with the player as host or guest
		// is returned, or null if there is none.
		foreach (JsonNode m in game.State()["matches"].AsArray())
		{
			if ((string)m["host"] == id || (string)m["guest"] == id) last = m;
		}
		return last;
	}

	// A quick match against a stand-in, ended by the server with this score (mine first); returns the opponent.
	static string quickMatch(GameHarness game, int goals, int against)
	{
		game.Run("click m_StartFriendlyMatch");
		game.Run("click m_BQuickMatch");
		// Back is live once the quick match exists, and leaving then keeps the match for end.
		Assert.True(game.TickUntil(() => GameHarness.Active("m_QuickMatchPanel/m_BBack")));
		game.Run("click m_QuickMatchPanel/m_BBack");
		return end(game, mine(game), goals, against);
	}

	static string end(GameHarness game, JsonNode m, int mine, int theirs)
	{
		// end takes the player's goals and the opponent's goals and writes each to the right side;
		// as guest with mine 2 and theirs 1, the host gets 1 and the guest 2.
		bool host = (string)m["host"] == game.MyId();
		game.Post("/_end", "{\"match_id\":\"" + (string)m["id"] + "\",\"host\":" + (host ? mine : theirs) + ",\"guest\":" + (host ? theirs : mine) + "}");
		game.Wait(4);
		// Returns the id on the other side of the match.
		return (string)m[host ? "guest" : "host"];
	}

	[Fact]
	public void MyProfileShowsLevelResultsAndTheLastFive()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			quickMatch(game, 2, 1);
			quickMatch(game, 1, 3);
			game.Run("click m_HeaderPanel/m_PlayerThumbnail");
			Assert.True(game.TickUntil(() => GameHarness.Text(Profile + "m_PlayerProfile/m_PlayerName") == "Alpha"));
			Assert.Equal("LVL 1", GameHarness.Text(Profile + "m_PlayerProfile/m_PlayerLevel"));
			Assert.Equal("EXP65 / 100", GameHarness.Text(Profile + "m_PlayerProfile/m_PlayerExpLabel"));
			// Two matches, 2-1 and 1-3, give one win, one loss and no draw.
			Assert.Equal("2", GameHarness.Text(Profile + "m_PlayerProfile/m_StaticsPanel/m_PlayCount"));
			Assert.Equal("1", GameHarness.Text(Profile + "m_PlayerProfile/m_StaticsPanel/m_WinCount"));
			Assert.Equal("1", GameHarness.Text(Profile + "m_PlayerProfile/m_StaticsPanel/m_LoseCount"));
			Assert.Equal("0", GameHarness.Text(Profile + "m_PlayerProfile/m_StaticsPanel/m_DrawCount"));
			// Recent-result slots follow match order: slot 0 holds the 2-1 win, slot 1 the 1-3
			// loss, and slot 2 is hidden because only two matches were played.
			Assert.True(GameHarness.Active(Profile + "m_PlayerProfile/m_StaticsPanel/m_PastMatches0/m_Win"));
			Assert.True(GameHarness.Active(Profile + "m_PlayerProfile/m_StaticsPanel/m_PastMatches1/m_Lose"));
			Assert.False(GameHarness.Active(Profile + "m_PlayerProfile/m_StaticsPanel/m_PastMatches2"));
			// The get_profile request names the player's own id.
			Assert.Equal(game.MyId(), (string)game.LastSent("get_profile")["user"]);
		}
	}

	[Fact]
	public void AnOpponentsProfileAndOurHistoryWithItsTicker()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			string opponent = quickMatch(game, 3, 1);
			// An invite from the same opponent opens a second match between them, which is then
			// ended 1-1.
			game.Post("/_invite", "{\"to\":\"" + game.MyId() + "\",\"from\":\"" + opponent + "\"}");
			end(game, mine(game), 1, 1);
			game.Run("click m_CurrentGamesPanel/m_FriendlyMatchPanel(Clone)/m_PlayerThumbnail");
			string name = (string)game.User(opponent)["name"];
			Assert.True(game.TickUntil(() => GameHarness.Text(Profile + "m_OpponentProfile/m_PlayerName") == name));
			Assert.Equal(opponent, (string)game.LastSent("get_profile")["user"]);
			// The opponent's profile counts both matches.
			Assert.Equal("2", GameHarness.Text(Profile + "m_OpponentProfile/m_StaticsPanel/m_PlayCount"));
			game.Wait(0.5f);
			game.Run("click m_BHistory");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_FriendlyHistoryPanel(Clone)/m_TResult") != null));
			// The history request is filtered by the opponent's id.
			Assert.Equal(opponent, (string)game.LastSent("list_past_matches")["opponent"]);
			const string Rows = Profile + "m_OpponentProfileHistory/m_SVOpponents/";
			// The history row shows the 1-1 match as a draw.
			Assert.Equal("1 - 1", GameHarness.Text(Rows + "m_FriendlyHistoryPanel(Clone)/m_TResult"));
			Assert.True(GameHarness.Active(Rows + "m_FriendlyHistoryPanel(Clone)/m_TDraw"));
			game.Wait(0.5f);
			game.Run("click m_FriendlyHistoryPanel(Clone)/m_BDetail");
			const string Ticker = Profile + "m_OpponentProfileHistory/m_GameTickerPanel/";
			// The opponent sent the invite and so hosts this match, which puts its name first in
			// the full-time line.
			Assert.True(game.TickUntil(() => GameHarness.Text(Ticker + "m_GameTickerDetailPanel(Clone)/m_TDetail") == "Full time: " + name + " 1-1 Alpha"));
			Assert.Equal("1-1", GameHarness.Text(Ticker + "m_Result"));
			// Opening the ticker hides the history rows.
			Assert.False(GameHarness.Active(Rows + "m_FriendlyHistoryPanel(Clone)"));
		}
	}

	[Fact]
	public void AMatchCardUpdatedAgainOpensTheOpponentsProfileOncePerTap()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			game.Run("click m_StartFriendlyMatch");
			game.Run("click m_BQuickMatch");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_QuickMatchPanel/m_BBack")));
			game.Run("click m_QuickMatchPanel/m_BBack");
			const string Card = "m_CurrentGamesPanel/m_FriendlyMatchPanel(Clone)";
			Assert.True(game.TickUntil(() => GameHarness.Active(Card + "/m_PlayerThumbnail")));
			JsonNode m = mine(game);
			string opponent = (string)m[(string)m["host"] == game.MyId() ? "guest" : "host"];
			// UpdatePlayer is called again on the same card, and tapping must still open the
			// profile only once.
			GameHarness.Find<MatchPanel>(Card).UpdatePlayer(new HTUser { UUID = opponent, TeamName = (string)game.User(opponent)["name"] });
			game.Run("click " + Card + "/m_PlayerThumbnail");
			Assert.True(game.TickUntil(() => GameHarness.Active(Profile + "m_OpponentProfile/m_PlayerName")));
			game.Wait(1);
			// Even after a further second, one tap has sent a single get_profile despite the
			// repeated update.
			Assert.Equal(1, game.Received("get_profile"));
		}
	}

	// The rows a list holds: the active copies of a template under a path, with one label each.
	static System.Collections.Generic.List<string> rows(string path, string label)
	{
		var list = new System.Collections.Generic.List<string>();
		// Iterates direct children only; inactive clones and the template itself are skipped.
		foreach (Transform t in GameHarness.Find<Transform>(path))
		{
			if (t.gameObject.activeSelf && t.name.EndsWith("(Clone)")) list.Add(t.Find(label).GetComponent<Text>().text);
		}
		return list;
	}

	[Fact]
	public void HonoursShowEarnedTrophiesAndShadowsForTheRest()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			quickMatch(game, 2, 0);
			game.Run("click m_HeaderPanel/m_PlayerThumbnail");
			Assert.True(game.TickUntil(() => GameHarness.Text(Profile + "m_PlayerProfile/m_PlayerName") == "Alpha"));
			game.Wait(0.5f);
			// One win gives one trophy in the first tournament result panel and no second panel.
			Assert.Equal("1", GameHarness.Text(Profile + "m_PlayerProfile/m_TournamentPanel/tournamentResultPanels0/m_TrophyCount"));
			Assert.False(GameHarness.Active(Profile + "m_PlayerProfile/m_TournamentPanel/tournamentResultPanels1"));
			game.Run("click m_PlayerProfile/m_BDetails");
			Assert.True(game.TickUntil(() => GameHarness.Active(Profile + "m_HonoursPanel/m_TrophyPanel(Clone)")));
			Assert.Equal(game.MyId(), (string)game.LastSent("list_honour")["user"]);
			// The names carry a trailing space as shown. The counters show 1 for the earned
			// Friendly Winner and 0 for the rest.
			Assert.Equal(new[] { "Friendly Winner ", "Tournament Champion ", "Golden Boot ", "Safe Hands " }, rows(Profile + "m_HonoursPanel", "m_TrophyName"));
			Assert.Equal(new[] { "1", "0", "0", "0" }, rows(Profile + "m_HonoursPanel", "m_TrophyCounter"));
			game.Run("show");
			// Carriage returns are removed so that the match on \n holds on any line ending. The
			// earned trophy uses its own sprite, and unearned ones use the _shadow form.
			Assert.Contains("m_TrophyPanel(Clone)/m_TrophyImage sprite=trophy/friendly\n", game.Output.Replace("\r", ""));
			Assert.Contains("m_TrophyPanel(Clone)/m_TrophyImage sprite=trophy/champion_shadow\n", game.Output.Replace("\r", ""));
		}
	}

	[Fact]
	public void AchievementsShowProgressAndAnUnlockShowsThePopup()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			quickMatch(game, 2, 0);
			// The win unlocks an achievement, which shows as a popup.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_AchievementPopupScreen(Clone)")));
			game.Run("click m_HeaderPanel/m_BMenu");
			game.Wait(1);
			game.Run("click m_BAchievement");
			Assert.True(game.TickUntil(() => GameHarness.Active(Profile + "m_AchievementPanel/m_SRAchievement/m_AchievementDetail(Clone)")));
			// Opening achievements refreshes possession once.
			Assert.Equal(1, game.Received("refresh_possession"));
			Assert.Equal(game.MyId(), (string)game.LastSent("get_achievement")["uuid"]);
			string list = Profile + "m_AchievementPanel/m_SRAchievement";
			Assert.Equal(new[] { "Goal Scorer", "Winner", "Safe Hands", "Regular" }, rows(list, "m_TLabel"));
			Assert.Equal(new[] { "0/1", "1/5", "0/1", "1/10" }, rows(list, "m_TTitle"));
			Assert.Equal(new[] { "50 COIN", "100 COIN", "50 COIN", "5 CASH" }, rows(list, "m_TReward"));
			var lit = new System.Collections.Generic.List<int>();
			foreach (AchievementDetail d in GameHarness.Find<Transform>(list).GetComponentsInChildren<AchievementDetail>())
			{
				int n = 0;
				// Counts the lit level markers, m_ILevels0 to m_ILevels2, for each achievement.
				for (int i = 0; i < 3; i++) n += d.transform.Find("m_ILevels" + i).gameObject.activeSelf ? 1 : 0;
				lit.Add(n);
			}
			// Achievements with progress have one level lit: Winner at 1/5 and Regular at 1/10.
			Assert.Equal(new[] { 0, 1, 0, 1 }, lit);
			// Shown again from the menu: one row per achievement still.
			game.Run("click " + Profile + "m_BClose");
			game.Wait(1);
			game.Run("click m_HeaderPanel/m_BMenu");
			game.Wait(1);
			game.Run("click m_BAchievement");
			// Opening the list again sends get_achievement a second time, and the list still holds
			// four rows rather than eight.
			Assert.True(game.TickUntil(() => game.Received("get_achievement") == 2));
			game.Wait(1);
			Assert.Equal(4, rows(list, "m_TLabel").Count);
		}
	}

	[Fact]
	public void TheLeaderboardListsTheTopAndMyRankByTimeFrameAndPage()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			quickMatch(game, 2, 0);
			game.Run("click m_FooterPanel/m_BLeaderboard");
			const string Board = "m_LeaderboardScreen(Clone)/";
			// The board opens on MONTH, and the single win shows as the total-won score.
			Assert.True(game.TickUntil(() => GameHarness.Text(Board + "m_UserTotalWonPanel/m_TPlayerScore") == "1"));
			Assert.Equal("MONTH", (string)game.LastSent("get_leaderboard")["timeframe"]);
			var won = rows(Board + "m_SRTotalWon", "m_TPlayerName");
			Assert.Contains("Alpha", won);
			// The rank label is the player's 1-based place in the won list followed by a dot, for
			// example "3." when Alpha is third.
			Assert.Equal((won.IndexOf("Alpha") + 1) + ".", GameHarness.Text(Board + "m_UserTotalWonPanel/m_TRank"));
			Assert.Equal("1", GameHarness.Text(Board + "m_UserTotalWonPanel/m_TPlayerScore"));
			// The goals panel shows a dash for the player's rank.
			Assert.Equal("-", GameHarness.Text(Board + "m_UserGoalScoredPanel/m_TRank"));
			// The active timeframe's button is disabled; switching to all-time re-enables MONTH
			// and disables ALL.
			Assert.False(GameHarness.Find<Button>(Board + "m_BMonthly").interactable);
			game.Run("click m_BAllTime");
			Assert.True(game.TickUntil(() => GameHarness.Find<Button>(Board + "m_BMonthly").interactable));
			Assert.Equal("ALL", (string)game.LastSent("get_leaderboard")["timeframe"]);
			Assert.False(GameHarness.Find<Button>(Board + "m_BAllTime").interactable);
			Assert.Equal("1", GameHarness.Text(Board + "m_UserTotalWonPanel/m_TPlayerScore"));
			// Toggling page 1 turns it on and makes it the EventSystem's selected object.
			game.Run("toggle m_TPages1");
			Assert.True(GameHarness.Find<Toggle>("m_TPages1").isOn);
			Assert.Same(GameHarness.Find<Toggle>("m_TPages1").gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
		}
	}

	[Fact]
	public void LevelUpWeeklyPrizeAndTournamentPrizeShowInTurnAndAreClaimed()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			quickMatch(game, 2, 0);
			quickMatch(game, 3, 1);
			// Two wins reach level 2, and closing the new-match panel lets the level-up show.
			game.Run("click m_NewMatchPanel/m_BClose");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_LevelUpScreen(Clone)/m_LevelUp") == "Level 2"));
			// A tournament prize and a weekly leaderboard close are queued behind the level-up.
			game.Post("/_emit", "{\"event\":\"tournament_won\",\"to\":\"" + game.MyId() + "\",\"data\":{\"list\":[{\"tournamentid\":1,\"tournamentname\":\"Rookie Cup\",\"season\":\"1\",\"category\":\"2\",\"rewardtype\":\"COIN\",\"rewardqty\":250}]}}");
			game.Post("/_leaderboard_close", "{\"period\":\"WEEK 1\"}");
			game.Wait(1);
			// The leaderboard reward is not claimed while the level-up still covers it.
			Assert.Equal(0, game.Received("claim_leaderboard"));
			// Back dismisses only the celebration on top; no exit popup opens with it.
			game.Run("key Escape");
			Assert.True(GameHarness.Active("m_LeaderboardRewardScreen(Clone)"));
			Assert.False(GameHarness.Active("m_PExitAppPopup"));
			Assert.Equal("Weekly Most Wins", GameHarness.Text("m_LeaderboardRewardScreen(Clone)/m_Subheader"));
			Assert.False(GameHarness.Active("m_LevelUpScreen(Clone)"));
			// The weekly most-wins reward shows rank 1 and 300 coins.
			Assert.Equal("1", GameHarness.Text("m_LeaderboardRewardScreen(Clone)/m_Ranking"));
			Assert.Equal("300", GameHarness.Text("m_LeaderboardRewardScreen(Clone)/m_Subfooter"));
			Assert.True(GameHarness.Active("m_LeaderboardRewardScreen(Clone)/m_RewardCoin"));
			// The claim is sent once the reward is on screen, with the period, category WON and
			// rank 1.
			Assert.True(game.TickUntil(() => game.Received("claim_leaderboard") == 1));
			JsonNode claim = game.LastSent("claim_leaderboard");
			Assert.Equal(new[] { "WEEK 1", "WON", "1" }, new[] { (string)claim["period"], (string)claim["category"], (string)claim["rank"] });
			// After the claim, the server holds no unclaimed rewards for the player.
			Assert.Equal(0, game.Me()["unclaimed"].AsArray().Count);
			// A tap moves on to the tournament prize.
			game.Run("tap");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TournamentRewardScreen(Clone)/m_Subheader") == "Rookie Cup"));
			Assert.False(GameHarness.Active("m_LeaderboardRewardScreen(Clone)"));
			Assert.Equal("x250", GameHarness.Text("m_TournamentRewardScreen(Clone)/m_Price"));
			// Category 2 picks the medal2 sprite, and the claim that follows sends rank 2.
			Assert.Equal("trophy/medal2", GameHarness.Find<Image>("m_TournamentRewardScreen(Clone)/m_Tournament_Trophy").sprite.name);
			Assert.True(game.TickUntil(() => game.Received("claim_tournament") == 1));
			Assert.Equal("2", (string)game.LastSent("claim_tournament")["rank"]);
			// After eleven seconds the tournament screen has closed by itself; with no celebration
			// left, Escape opens the exit popup.
			game.Wait(11);
			Assert.False(GameHarness.Active("m_TournamentRewardScreen(Clone)"));
			Assert.False(GameHarness.Active("m_PExitAppPopup"));
			game.Run("key Escape");
			Assert.Equal("Do you really want to exit?", GameHarness.Text("m_TPopupMessage"));
		}
	}

	[Fact]
	public void ASecondLevelUpReplacesTheOverlayStillShown()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			DashboardScreen dashboard = GameHarness.Live<DashboardScreen>();
			dashboard.ShowLevelUpAnimation();
			Assert.True(game.TickUntil(() => GameHarness.Active("m_LevelUpScreen(Clone)")));
			game.Wait(3);
			// A second call while the first overlay is still shown leaves a single LevelUpScreen
			// root, and ten seconds later that overlay is gone.
			dashboard.ShowLevelUpAnimation();
			game.Wait(1);
			Assert.Single(EngineHost.Roots, r => r.GetComponent<LevelUpScreen>() != null);
			game.Wait(10);
			Assert.False(GameHarness.Active("m_LevelUpScreen(Clone)"));
		}
	}

	// The account model as the dashboard holds it, fed one server event at a time.
	static AccountModel model()
	{
		// Each model gets a fresh temporary folder as GAME_DATA, so nothing stored by one test
		// reaches another.
		System.Environment.SetEnvironmentVariable("GAME_DATA", System.IO.Directory.CreateTempSubdirectory("gamedata").FullName);
		// The model sits on a socket component on a new GameObject, and the tests call its
		// handlers directly rather than through the socket.
		var m = new AccountModel(new HTSocketModel(new GameObject("socket").AddComponent<SocketIO.SocketIOComponent>()));
		m.User.IsLocalConnection = true;
		return m;
	}

	static void receive(AccountModel m, string handler, string json)
	{
		// Handlers are private instance methods found by name; a name that matches none makes
		// GetMethod return null, and the call then fails.
		typeof(AccountModel).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(m, new object[] { new SocketIO.SocketIOEvent(handler, new JSONObject(json)) });
	}

	[Fact]
	public void TheLastFiveResultsAreReadOneLetterEach()
	{
		var m = model();
		// The space-separated lastmatch letters W, D and L map in order to Win, Draw and Lose.
		receive(m, "getUserProfileResponse", "{\"uuid\":\"u1\",\"name\":\"Alpha\",\"locale\":\"GB\",\"level\":1,\"exppoint\":0,\"played\":4,\"won\":2,\"lost\":1,\"draw\":1,\"photo\":\"p\",\"lastmatch\":\"W D L W\"}");
		Assert.Equal(new[] { HTUser.MatchStatistic.Win, HTUser.MatchStatistic.Draw, HTUser.MatchStatistic.Lose, HTUser.MatchStatistic.Win }, m.User.MatchStatics);
		// A null lastmatch leaves the list empty, replacing the earlier four results.
		receive(m, "getUserProfileResponse", "{\"uuid\":\"u1\",\"name\":\"Alpha\",\"locale\":\"GB\",\"level\":1,\"exppoint\":0,\"played\":0,\"won\":0,\"lost\":0,\"draw\":0,\"photo\":\"p\",\"lastmatch\":null}");
		Assert.Empty(m.User.MatchStatics);
	}

	[Fact]
	public void TournamentPrizesTakeTheirMedalFromTheRankAndTheQueueKeepsItsOrder()
	{
		var m = model();
		string prize(string category, string trophy) => "{\"tournamentid\":1,\"tournamentname\":\"Cup\",\"season\":1,\"category\":\"" + category + "\",\"trophy\":\"" + trophy + "\",\"rewardtype\":\"COIN\",\"rewardqty\":10}";
		// The leaderboard prize arrives first, and the seven tournament prizes follow in one
		// event.
		receive(m, "leaderboardWonResponse", "{\"list\":[{\"rewardtype\":\"CASH\",\"category\":\"GOAL\",\"rewardqty\":5,\"rank\":2,\"period\":\"W\"}]}");
		// Categories 2, 3, 7, 20, 80 and GOLDENBOOT carry no trophy of their own and take their
		// art from the category, while category 1 comes with trophy/cup_big.
		receive(m, "tournamentWonResponse", "{\"list\":[" + string.Join(",", prize("2", ""), prize("3", ""), prize("7", ""), prize("20", ""), prize("80", ""), prize("GOLDENBOOT", ""), prize("1", "trophy/cup_big")) + "]}");
		var art = new System.Collections.Generic.List<string>();
		foreach (HTReward r in m.RewardList) art.Add(r.RewardType == HTReward.RewardTypes.TOURNAMENT ? r.TournamentTrophyUrl : r.RewardType.ToString());
		// The asserted list puts the tournament art first, led by cup_big, and the weekly
		// goal-scorer prize last, although it arrived first.
		Assert.Equal(new[] { "trophy/cup_big", "trophy/51to100th_Medal", "trophy/shoeunlocklabel", "trophy/11to50th_Medal", "trophy/4to10th_Medal",
			"trophy/medal3", "trophy/medal2", "WEEKLY_GOAL_SCORER" }, art);
	}
}
