/*
 * Loads whole scenes by name through GameHarness and plays them as a user would, checking scene
 * objects, the output log and what the test server received. UnitTestMain runs an attack and a
 * defence on its own data and must send nothing to the server. The socket console facts share
 * connectedConsole and labelled to reach and read the request buttons. The remaining facts check
 * the GAF animation scene, start-up through the loading screen, and the polling of the
 * notification list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The editor test scenes, each started by its script's name.</summary>
public class EditorSceneTests
{
	[Fact]
	public void UnitTestMainPlaysAnAttackWithFakeDataAndRebuildsTheDashboard()
	{
		using (var game = new GameHarness())
		{
			// UnitTestMain starts with built-in data: the card's opponent is named just
			// "opponent", and the attack plays out without the server.
			game.Load("UnitTestMain");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BAttack")));
			Assert.Equal("opponent", GameHarness.Find<Text>("m_FriendlyMatchPanel(Clone)/m_TPlayerName").text);
			game.Run("click m_BAttack");
			Assert.NotNull(GameHarness.Live<MatchScreen>());
			game.Run("click m_BSpin");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BContinue")));
			game.Wait(6);
			game.Run("click m_BContinue");
			game.Run("tap");
			// After the tap the category list appears: the first label reads JERSEY, and its arrow
			// opens a question whose second option is the correct answer.
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_CategoriesLabel0")?.text == "JERSEY"));
			game.Run("click m_BCatagoryArr0");
			Assert.Equal("correct answer", GameHarness.Find<Text>("m_OptionLabel1").text);
			game.Run("click m_BAnswer1");
			Assert.Equal("Answer is correct. Opponent to defend", GameHarness.Find<Text>("m_RespondMessage").text);
			// The result animation is recognised by its GAF clip object's name suffix; the null
			// checks make ticks before the clip exists count as not yet.
			Assert.True(game.TickUntil(() => GameHarness.Live<GAF.Core.GAFMovieClip>()?.gameObject.name.EndsWith("/ATTACK_SUCCESS") == true));
			// Waits until the match screen has closed and a dashboard has replaced it.
			Assert.True(game.TickUntil(() => GameHarness.Live<DashboardScreen>() != null && GameHarness.Live<MatchScreen>() == null));
			// A Defend card opens its question; a right answer saves the goal.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BDefend")));
			game.Run("click m_BDefend");
			game.Run("click m_BAnswer1");
			Assert.StartsWith("Answer is correct. Goal saved!", GameHarness.Find<Text>("m_RespondMessage").text);
			// Nothing at all reached the server's log during the whole run.
			Assert.Empty(game.ServerLog());
		}
	}

	[Fact]
	public void SocketConsoleSendsSampleRequestsAndTracesTheReplies()
	{
		using (var game = connectedConsole())
		{
			game.Run("click init_device");
			game.Run("click BTN_Send");
			Assert.True(game.TickUntil(() => game.Received("init_user") == 1));
			game.Run("click get_profile");
			// Choosing get_profile fills the parameter field with a sample body that holds
			// viewedby, before anything is sent.
			Assert.Contains("\"viewedby\"", GameHarness.Find<InputField>("INP_Parameter").text);
			game.Run("click BTN_Send");
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("Log/m_logPanel(Clone)") != null));
			// The reply is traced into a cloned log panel, which here holds maxexppoint.
			Assert.Contains("\"maxexppoint\"", GameHarness.Find<Text>("Log/m_logPanel(Clone)").text);
			Assert.Equal(1, game.Received("get_profile"));
			// A match request's reply is traced too, with no error.
			game.Run("click list_match");
			game.Run("click BTN_Send");
			// The whole console is searched, because each reply is traced in its own log panel
			// clone.
			Assert.True(game.TickUntil(() => GameHarness.Live<SocketConnectionScreen>().GetComponentsInChildren<Text>().Any(t => t.name == "m_logPanel(Clone)" && t.text.Contains("\"type\":\"ACTIVE\""))));
			Assert.DoesNotContain("onResponse Error", game.Output);
			game.Run("click disconnect");
			game.Run("click BTN_Send");
			// After disconnect the request buttons drop out, and only connect is offered again.
			Assert.True(game.TickUntil(() => !labelled("get_profile") && labelled("connect")));
		}
	}

	[Fact]
	public void SocketConsoleRequestWhileMarkedDisconnectedStartsTheDeviceHandshake()
	{
		using (var game = connectedConsole())
		{
			// An error without a code marks the socket disconnected; the next request signs the device in instead.
			game.Post("/_emit", "{\"event\":\"error\",\"data\":{}}");
			// The console logs the raw event, so its name and empty data show in the output.
			Assert.True(game.TickUntil(() => game.Output.Contains("name=error, data={}")));
			game.Run("click get_profile");
			game.Run("click BTN_Send");
			Assert.True(game.TickUntil(() => game.Received("init_user") == 1));
			// get_profile itself is never sent; the handshake goes out in its place.
			Assert.Equal(0, game.Received("get_profile"));
		}
	}

	// The socket console, connected: its request buttons are up.
	static GameHarness connectedConsole()
	{
		// The caller owns the returned harness and must dispose it, as the using blocks do.
		var game = new GameHarness();
		game.Load("TestConnectionMain");
		game.Wait(0.5f);
		game.Run("click connect");
		game.Run("click BTN_Send");
		// Counts as connected once the request buttons, get_profile among them, are showing.
		Assert.True(game.TickUntil(() => labelled("get_profile")));
		return game;
	}

	// An active button showing this label (the console's request buttons are copies of one template).
	static bool labelled(string label)
	{
		foreach (GameObject root in EngineHost.Roots)
		{
			foreach (Button b in root.GetComponentsInChildren<Button>())
			{
				// activeInHierarchy rules out the hidden template and any buttons under inactive
				// panels.
				if (b.gameObject.activeInHierarchy && b.GetComponentInChildren<Text>().text == label) return true;
			}
		}
		return false;
	}

	[Fact]
	public void TestGafShowsAnAnimationUntilATap()
	{
		using (var game = new GameHarness())
		{
			game.Load("TestGAF");
			game.Wait(0.5f);
			game.Run("click m_BPenaltySuccess");
			Canvas canvas = GameHarness.Find<Canvas>("TestGAF");
			// While the clip plays, the scene's canvas is switched off; a tap turns it back on and
			// removes the clip.
			Assert.False(canvas.enabled);
			Assert.True(GameHarness.Live<GAF.Core.GAFMovieClip>().isPlaying());
			game.Run("tap");
			Assert.True(canvas.enabled);
			Assert.Null(GameHarness.Live<GAF.Core.GAFMovieClip>());
		}
	}

	[Fact]
	public void ProjectManagerGoesThroughTheLoadingSceneIntoTheGame()
	{
		using (var game = new GameHarness())
		{
			game.Load("ProjectManager");
			Assert.True(game.TickUntil(() => GameHarness.Live<LoadingScreen>() != null));
			// Start-up passes through the loading screen and signs the device in once, leaving a
			// FootballKing object alive.
			Assert.True(game.TickUntil(() => game.Received("init_device") == 1));
			Assert.NotNull(GameHarness.Live<FootballKing>());
		}
	}

	[Fact]
	public void OnesignalComponentPollsTheNotificationListAndLogsThePlayers()
	{
		using (var game = new GameHarness())
		{
			// Two notifications are posted before the scene loads, so the first poll finds both.
			game.Post("/api/v1/notifications", "{\"include_player_ids\":[\"player-a\"]}");
			game.Post("/api/v1/notifications", "{\"include_player_ids\":[\"player-b\"]}");
			game.Load("OnesignalComponent");
			Assert.True(game.TickUntil(() => game.Output.Contains("player-b")));
			Assert.Contains("player-a", game.Output);
			// Each poll starts past the notifications read, so each player is logged once.
			Assert.True(game.TickUntil(() => game.Output.Split("List`1").Length > 3));
			Assert.Single(game.Output.Split('\n'), l => l.Trim() == "player-b");
			// While the service is unreachable a poll logs no list, and the polling goes on.
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
			Assert.True(game.TickUntil(() => game.Output.Contains("Null")));
			game.Post("/api/v1/notifications", "{\"include_player_ids\":[\"player-c\"]}");
			// Pointing back at the harness's server lets a later poll pick up player-c, which
			// shows the polling went on.
			Environment.SetEnvironmentVariable("GAME_SERVER", game.Url);
			Assert.True(game.TickUntil(() => game.Output.Contains("player-c")));
		}
	}
}
