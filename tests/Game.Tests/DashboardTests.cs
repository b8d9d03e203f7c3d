/*
 * Drives the dashboard through GameHarness against a test server. Clicks and key presses go in as
 * text commands, and waits poll with TickUntil or Wait. Results are read back from scene objects
 * by path, and from the server's JSON state and request counts. Most facts start a dashboard
 * signed in as Alpha inside a using block, so the harness is disposed whatever the outcome. The
 * component facts build single panels with EngineHost.Build, with EngineHost.Reset around them, so
 * built objects don't carry into other tests.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The dashboard: match lists and counters, quick match, rematch, accept, nudge, notifications, exit.</summary>
public class DashboardTests
{
	/// <summary>
	/// Newest match in the server state, read from the end of the array; it must hold at least one
	/// match, or the index of -1 throws.
	/// </summary>
	static JsonNode last(GameHarness game)
	{
		JsonArray matches = game.State()["matches"].AsArray();
		return matches[matches.Count - 1];
	}

	/// <summary>
	/// Path segment of a cloned match card, placed after a list panel's name and before a child's
	/// name to reach that card's widgets.
	/// </summary>
	const string Card = "m_FriendlyMatchPanel(Clone)/";

	[Fact]
	public void QuickMatchShowsTheOpponentAndTheNewCardWithItsCounter()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			game.Run("click m_StartFriendlyMatch");
			game.Run("click m_BQuickMatch");
			// Waits for the quick-match panel to show a team name before the newest match is read
			// from the server state.
			Assert.True(game.TickUntil(() => !string.IsNullOrEmpty(GameHarness.Text("m_QuickMatchPanel/m_TPlayerTeamName"))));
			JsonNode match = last(game);
			// The expected name comes from the server's record for the match's guest, so the shown
			// name is checked against server data rather than against itself.
			string opponent = (string)game.User((string)match["guest"])["name"];
			Assert.Equal(opponent, GameHarness.Text("m_QuickMatchPanel/m_TPlayerTeamName"));
			game.Run("click m_QuickMatchPanel/m_BBack");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_CurrentGamesPanel/" + Card + "m_TPlayerName") == opponent));
			Assert.True(GameHarness.Active("m_CurrentGamesPanel/" + Card + "m_BAttack"));
			// Only hours and minutes are pinned, since the seconds keep ticking between the
			// match's creation and this read.
			Assert.StartsWith("EXPIRING: 23:59:", GameHarness.Text(Card + "m_TExpiringTime"));
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TXT_ActiveCounter") == "1"));
			Assert.Equal(Color.green, GameHarness.Find<Image>("m_CurrentGamesPanel/" + Card + "m_OnlineStatus").color);
			// One of five stamina points spent: the header's last slot greys.
			Assert.True(game.TickUntil(() => GameHarness.Find<Image>("m_IStamina4").color != GameHarness.Find<Image>("m_IStamina3").color));
			// The expected colour is built from bytes and converted to 229/255, 48/255, 30/255 and
			// 1; it must match exactly, because Assert.Equal goes through Equals.
			Assert.Equal((Color)new Color32(229, 48, 30, 255), GameHarness.Find<Image>("m_IStamina3").color);
			Assert.Equal("ACTIVE", (string)match["state"]);
		}
	}

	[Fact]
	public void WithNoStaminaLeftAQuickMatchShowsTheStaminaCountdown()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			game.Run("click m_StartFriendlyMatch");
			// Six rounds against five stamina points: the sixth quick match is the one expected to
			// run short.
			for (int i = 0; i < 6; i++)
			{
				game.Run("click m_BQuickMatch");
				game.Wait(1);
				game.Run("click m_QuickMatchPanel/m_BBack");
			}
			Assert.True(game.TickUntil(() => (GameHarness.Text("m_TMessage") ?? "").StartsWith("Not enough stamina\nRefresh in (")));
			// All six requests reach the server, so the client sends the sixth one even with no
			// stamina left.
			Assert.Equal(6, game.Received("create_match_random"));
		}
	}

	[Fact]
	public void RematchAnEndedOpponentSendsTheInviteAndListsItAsPendingThenNudge()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			game.Run("click m_StartFriendlyMatch");
			game.Run("click m_BQuickMatch");
			Assert.True(game.TickUntil(() => game.Received("create_match_random") == 1 && !string.IsNullOrEmpty(GameHarness.Text("m_QuickMatchPanel/m_TPlayerTeamName"))));
			string opponent = GameHarness.Text("m_QuickMatchPanel/m_TPlayerTeamName");
			// Ends the new match on the server, so its opponent is offered under Rematch; the
			// detail panel's win count then reads 1.
			game.Post("/_end", "{\"match_id\":\"" + (string)last(game)["id"] + "\",\"host\":2,\"guest\":1}");
			game.Run("click m_QuickMatchPanel/m_BBack");
			game.Run("click m_BRematch");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_OpponentDetailPanel(Clone)/m_TTeamName") == opponent));
			Assert.Equal("1", GameHarness.Text("m_OpponentDetailPanel(Clone)/m_TWin"));
			game.Run("click m_OpponentDetailPanel(Clone)");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_InviteSentPanel/TTeamName") == opponent));
			// Closing the invite-sent panel returns to the dashboard, where the pending list now
			// holds the rematch.
			game.Run("click m_RematchPanel/m_BClose");
			game.Run("click m_BPendingGame");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_PendingGamesPanel/" + Card + "m_BNudge")));
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TXT_PendingCounter") == "1"));
			game.Wait(0.5f);
			game.Run("click m_PendingGamesPanel/" + Card + "m_BNudge");
			Assert.True(game.TickUntil(() => game.Received("nudge_opponent") == 1));
			// A nudge swaps the card's Nudge button for Waiting: Waiting must appear and Nudge
			// must go.
			Assert.True(GameHarness.Active("m_PendingGamesPanel/" + Card + "m_BWaiting"));
			Assert.False(GameHarness.Active("m_PendingGamesPanel/" + Card + "m_BNudge"));
		}
	}

	[Fact]
	public void AcceptingAnInvitationFromThePendingListOpensTheWheel()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			// An invitation addressed to this player's id reaches the pending list without any
			// click.
			game.Post("/_invite", "{\"to\":\"" + game.MyId() + "\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TXT_PendingCounter") == "1"));
			game.Run("click m_BPendingGame");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_PendingGamesPanel/" + Card + "m_BAccept")));
			Assert.Equal("Friendly Match", GameHarness.Text("m_PendingGamesPanel/" + Card + "m_TTitle"));
			game.Wait(0.5f);
			game.Run("click m_PendingGamesPanel/" + Card + "m_BAccept");
			// Accepting opens the match screen, and the server has turned the newest match ACTIVE.
			Assert.True(game.TickUntil(() => GameHarness.Live<MatchScreen>() != null));
			Assert.Equal("ACTIVE", (string)last(game)["state"]);
		}
	}

	[Fact]
	public void AnAchievementNotificationShowsThePopup()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			// A notification pushed with empty params; the achievement code alone must be enough
			// to open the popup.
			game.Post("/_emit", "{\"event\":\"notification\",\"data\":{\"code\":\"ACHIEVEMENT_UNLOCKED\",\"params\":{}}}");
			Assert.True(game.TickUntil(() => GameHarness.Live<AchievementPopup>() != null));
		}
	}

	[Fact]
	public void EscapeStepsBackThenTheExitPopupQuits()
	{
		using (var game = GameHarness.Dashboard("Alpha"))
		{
			// The exit popup's Yes button starts hidden, so it can only appear through the Escape
			// steps below.
			Assert.False(GameHarness.Active("m_BExitAppYes"));
			game.Run("click m_BPendingGame");
			// The first Escape leaves the pending list and goes back to the current games list.
			game.Run("key Escape");
			game.Wait(0.5f);
			Assert.True(GameHarness.Active("m_CurrentGamesPanel"));
			// The second Escape, with nothing left to step back from, raises the exit question.
			game.Run("key Escape");
			game.Wait(0.5f);
			Assert.Equal("Do you really want to exit?", GameHarness.Text("m_TPopupMessage"));
			game.Run("click m_PExitAppPopup/m_BExitAppYes");
			// Yes sets the engine's quit request, and update_app_status shows in the output.
			Assert.True(EngineHost.QuitRequested);
			Assert.Contains("update_app_status", game.Output);
		}
	}

	/// <summary>
	/// Each row gives a status, whether action is needed, and the comma-separated buttons that must
	/// be the only active ones; the null row checks that ENDED with no action flag behaves like
	/// ENDED without action.
	/// </summary>
	[Theory]
	[InlineData(HTMatch.MatchStatus.WAITING_FOR_ATTACK, true, "m_BAttack")]
	[InlineData(HTMatch.MatchStatus.WAITING_FOR_DEFEND, true, "m_BDefend")]
	[InlineData(HTMatch.MatchStatus.PENDING_ACCEPTANCE, true, "m_BAccept")]
	[InlineData(HTMatch.MatchStatus.PENDING_ACCEPTANCE, false, "m_BWaiting")]
	[InlineData(HTMatch.MatchStatus.NUDGE, true, "m_BNudge")]
	[InlineData(HTMatch.MatchStatus.ATTACKING, false, "m_BWaiting")]
	[InlineData(HTMatch.MatchStatus.ENDED, false, "m_BResult")]
	[InlineData(HTMatch.MatchStatus.WALKED_OVER, false, "m_BResult,m_BWaiting")]
	[InlineData(null, null, "m_BResult")]
	public void ACardsActionFollowsItsStatusAndActionNeeded(HTMatch.MatchStatus? status, bool? actionNeeded, string shown)
	{
		// Resetting before and after keeps this row's built objects out of the next one.
		EngineHost.Reset();
		GameObject card = EngineHost.Build("card", "MatchPanel");
		var match = new HTMatch { Status = status ?? HTMatch.MatchStatus.ENDED, ActionNeed = actionNeeded, ExpiredTime = "01:00:00" };
		card.GetComponent<MatchPanel>().UpdateGame(match);
		var buttons = new List<string>();
		// Every candidate button is checked, so an extra active button fails the row as surely as
		// a missing one.
		foreach (string b in new[] { "m_BAttack", "m_BDefend", "m_BAccept", "m_BResult", "m_BNudge", "m_BWaiting" })
		{
			if (card.transform.Find(b).gameObject.activeSelf) buttons.Add(b);
		}
		// Both lists are sorted, so the order in the data, as in WALKED_OVER's pair, doesn't
		// matter.
		buttons.Sort();
		var expected = new List<string>(shown.Split(','));
		expected.Sort();
		Assert.Equal(expected, buttons);
		EngineHost.Reset();
	}

	[Fact]
	public void TheHeaderShowsOneStaminaSlotPerPointOfTheTotal()
	{
		EngineHost.Reset();
		GameObject header = EngineHost.Build("header", "DashboardHeaderPanel\nm_EnergyList = 5\nm_IStamina = 5");
		// Worked example: a total of 3 out of 5 slots shows slots 0 to 2 and hides 3 and 4; a
		// current value of 2 turns the third stamina image, index 2, to 149,165,165.
		header.GetComponent<DashboardHeaderPanel>().UpdatePlayer(new HTUser("Rovers") { StaminaTotal = 3, StaminaCurrent = 2, ExpPointMax = 100 });
		var shown = new List<bool>();
		for (int i = 0; i < 5; i++)
		{
			shown.Add(header.transform.Find("m_EnergyList" + i).gameObject.activeSelf);
		}
		Assert.Equal(new[] { true, true, true, false, false }, shown);
		Assert.Equal((Color)new Color32(149, 165, 165, 255), header.transform.Find("m_IStamina2").GetComponent<Image>().color);
		EngineHost.Reset();
	}

	[Fact]
	public void AnAnimatedShowWithTheScreenAnimationOffOrMissingStillCallsBack()
	{
		EngineHost.Reset();
		HTScreen screen = EngineHost.Build("screen", "Canvas HTScreen").GetComponent<HTScreen>();
		int called = 0;
		// First the animation is disabled, then it is removed: either way ShowScreen must still
		// call back, so the two calls add up to 2.
		screen.m_ScreenAnimation.enabled = false;
		screen.ShowScreen(true, () => called++);
		screen.m_ScreenAnimation = null;
		screen.ShowScreen(true, () => called++);
		Assert.Equal(2, called);
		EngineHost.Reset();
	}

	[Fact]
	public void TheExpiryCountdownTicksEachSecondAndReportsTheCardThatReachesZero()
	{
		using (var game = new GameHarness())
		{
			// Builds the panel with a ScrollRect, its content RectTransform and a vertical
			// Scrollbar wired in as the spec lines name them.
			GameObject go = EngineHost.Build("pending", "PendingGamesPanel\nm_GameContainer: ScrollRect\nm_GameContainer.content: RectTransform\nm_GameContainer.verticalScrollbar: Scrollbar");
			var panel = go.GetComponent<PendingGamesPanel>();
			int expired = 0;
			panel.MatchExpiredHandler += () => expired++;
			var opponent = new HTUser("Rovers");
			panel.UpdateContent(new List<HTMatch>
			{
				new HTMatch { Opponent = opponent, Status = HTMatch.MatchStatus.PENDING_ACCEPTANCE, ActionNeed = true, ExpiredTime = "00:00:02" },
				new HTMatch { Opponent = opponent, Status = HTMatch.MatchStatus.NUDGE, ActionNeed = true, ExpiredTime = "01:00:00" },
			});
			// Just over a second passes: 00:00:02 becomes 00:00:01 and 01:00:00 becomes 00:59:59,
			// so each card counts down on its own.
			game.Wait(1.05f);
			Assert.Equal("00:00:01", panel.CurrentGamePanels[0].ExpiringTime);
			Assert.Equal("00:59:59", panel.CurrentGamePanels[1].ExpiringTime);
			// Three more seconds pass zero; the first card stays at 00:00:00, and the handler has
			// fired once, not on every later tick.
			game.Wait(3);
			Assert.Equal("00:00:00", panel.CurrentGamePanels[0].ExpiringTime);
			Assert.Equal(1, expired);
		}
	}
}
