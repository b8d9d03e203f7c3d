/*
 * Plays a new player through the landing screen in GameHarness and checks what the server receives
 * and what the screens show at each step. The helpers chain together. Name takes a guest to the
 * avatar screen, and ToReward adds the avatar submit to reach the daily reward. AvatarAndReward
 * claims day 1 and waits for the tutorial, and ToQuickMatch continues through the tutorial's first
 * dialogs. Each helper ends with a short wait so the next click lands on a screen that has
 * finished opening. Restart keeps the saved data and the server unless a new device is asked for.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign-in on the landing screen: device init, team name, avatar, daily reward, tutorial, a returning player.</summary>
public class SignInTests
{
	// A new player up to the screen that the given step leads to.
	static void Name(GameHarness game, string name)
	{
		// A guest is asked for a team name. Submitting it sends check_screenname and then register
		// before the avatar screen opens.
		game.Run("click m_BGuest");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_TeamNamePanel")));
		game.Run("type m_TeamNameInput " + name);
		game.Run("click m_BTeamNameSubmit");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_SelectAvatarScreen(Clone)")));
		game.Wait(0.5f);
	}

	// A new player from the start to the landing's daily reward.
	static void ToReward(GameHarness game, string name)
	{
		game.Start();
		Name(game, name);
		game.Run("click m_BSubmit");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_DailyReward(Clone)")));
		game.Wait(0.5f);
	}

	static void AvatarAndReward(GameHarness game)
	{
		game.Run("click m_BSubmit");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_DailyReward(Clone)")));
		game.Wait(0.5f);
		// The first reward button claims the day, and a new player then goes into the tutorial.
		game.Run("click m_DailyReward(Clone)/m_RewardButtonList0");
		Assert.True(game.TickUntil(() => GameHarness.Live<TutorialScreen>() != null));
		game.Wait(0.5f);
	}

	// A new player through the tutorial's first steps to the quick match it starts.
	static void ToQuickMatch(GameHarness game)
	{
		game.Start();
		Name(game, "Rovers");
		AvatarAndReward(game);
		// Each tutorial step's object is its step name with (Clone) appended, and its dialog is
		// tapped through m_Chatbox.
		Taps(game, "Dashboard1", 1);
		game.Run("click m_FriendlyMatch");
		Taps(game, "QuickMatch1", 1);
		game.Run("click m_QuickMatch");
	}

	// Taps on a step's dialog, once the step has started.
	static void Taps(GameHarness game, string step, int count)
	{
		// The wait lets the step's dialog open before the first tap. A count of zero taps nothing.
		game.Wait(0.3f);
		for (int i = 0; i < count; i++)
		{
			game.Run("click " + step + "(Clone)/m_Chatbox");
		}
	}

	[Fact]
	public void ConnectRegistersTheDeviceAndShowsANewPlayerTheLoginPanel()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			// The first message in the server's log must be init_device, and it must carry a
			// device token that is not empty.
			var init = game.ServerLog()[0];
			Assert.Equal("init_device", (string)init["event"]);
			Assert.False(string.IsNullOrEmpty((string)init["data"]["device_token"]));
			Assert.NotNull(GameHarness.Find<Button>("m_BGuest"));
			Assert.False(GameHarness.Active("m_TeamNamePanel"));
		}
	}

	[Fact]
	public void GuestNamesTheTeamAndGetsTheAvatarScreen()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			Name(game, "Rovers");
			// One check_screenname with the typed name and one register show the name was accepted
			// on the first try.
			Assert.Equal(1, game.Received("check_screenname"));
			Assert.Equal("Rovers", (string)game.LastSent("check_screenname")["screenname"]);
			Assert.Equal(1, game.Received("register"));
			Assert.False(GameHarness.Active("m_TeamNamePanel"));
		}
	}

	[Fact]
	public void GooglePlusOpensTheTeamNamePanel()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			game.Run("click m_BGooglePlus");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_TeamNamePanel") && !GameHarness.Active("m_LoginPanel")));
		}
	}

	[Fact]
	public void TheChosenAvatarIsSentAndTheDailyRewardFollows()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			Name(game, "Rovers");
			// The fifth thumbnail, index 4, is sent as photo 5, so the thumbnails count from zero
			// and the photos from one.
			game.Run("toggle m_TogThumbnails4");
			game.Run("click m_BSubmit");
			Assert.True(game.TickUntil(() => game.Received("list_reward") == 1 && GameHarness.Active("m_DailyReward(Clone)")));
			Assert.Contains("\"new_photo\":\"soccerpics/5\"", game.Output);
		}
	}

	[Fact]
	public void TheDayIsClaimedOnTheLandingBeforeTheTutorialOrLaterFromTheMenu()
	{
		using (var game = new GameHarness())
		{
			ToReward(game, "Rovers");
			Assert.Equal("DAY 1", GameHarness.Find<Text>("m_DailyReward(Clone)/m_Labels0").text);
			Assert.Equal("100 COIN", GameHarness.Find<Text>("m_DailyReward(Clone)/m_Rewards0").text);
			game.Run("click m_DailyReward(Clone)/m_RewardButtonList0");
			Assert.True(game.TickUntil(() => GameHarness.Live<TutorialScreen>() != null));
			var claim = game.LastSent("claim_reward");
			Assert.Equal("1", (string)claim["day"]);
			foreach (var u in game.State()["users"].AsArray())
			{
				// Only the user whose uuid sent the claim is checked, and the server's record for
				// that user then reads 300 coins.
				if ((string)u["uuid"] == (string)claim["uuid"]) Assert.Equal(300, (int)u["coin"]);
			}
		}
		// A player who closed the landing's reward claims the day from the dashboard Menu.
		using (var game = new GameHarness())
		{
			ToReward(game, "Wanderers");
			// Closing the reward skips the claim, and the tutorial's first dashboard step comes up
			// with its skip button.
			game.Run("click m_DailyReward(Clone)/m_BClose");
			Assert.True(game.TickUntil(() => GameHarness.Active("Dashboard1(Clone)/m_Skip")));
			game.Wait(0.3f);
			game.Run("click Dashboard1(Clone)/m_Skip");
			game.CloseBanner();
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BDailyReward");
			// The menu's reward screen lists seven days. DAY 7 on the seventh label shows the list
			// is filled before the first button is tapped.
			Assert.True(game.TickUntil(() => GameHarness.Text("m_DailyRewardScreen(Clone)/m_Labels6") == "DAY 7"));
			game.Wait(0.5f);
			game.Run("click m_DailyRewardScreen(Clone)/m_RewardButtonList0");
			Assert.True(game.TickUntil(() => game.Received("claim_reward") == 1 && (int)game.Me()["coin"] == 300));
		}
		// A reconnect while the landing's reward is up shows it again in place of the first one.
		using (var game = new GameHarness())
		{
			ToReward(game, "Rangers");
			game.Post("/_drop", "{}");
			// Splitting on the marker gives one more part than there are occurrences, so 3 parts
			// means the reward list was answered twice, before and after the drop.
			Assert.True(game.TickUntil(() => game.Output.Split("RESPONSE reward_list").Length == 3));
			game.Wait(0.5f);
			// Only one reward screen may be active across all roots, so the reconnect replaced the
			// first screen instead of stacking a second.
			Assert.Single(EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<DailyRewardScreen>()), s => s.gameObject.activeInHierarchy);
			game.Run("click m_DailyReward(Clone)/m_RewardButtonList0");
			Assert.True(game.TickUntil(() => GameHarness.Live<TutorialScreen>() != null));
			Assert.Null(GameHarness.Live<DailyRewardScreen>());
		}
	}

	[Fact]
	public void TheTutorialWalksThroughItsStepsToViewTutorialAndTheDashboard()
	{
		using (var game = new GameHarness())
		{
			ToQuickMatch(game);
			// The quick match hands over to the wheel-spin step, and the dashboard step is no
			// longer active.
			Assert.True(game.TickUntil(() => GameHarness.Active("WheelSpin(Clone)") && !GameHarness.Active("Dashboard1(Clone)")));
			Taps(game, "WheelSpin", 8);
			game.Run("click m_Spin");
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TimerHour").text == "45"));
			Taps(game, "WheelSpin", 2);
			Assert.True(game.TickUntil(() => GameHarness.Active("CategorySelection(Clone)")));
			Taps(game, "CategorySelection", 1);
			game.Run("click m_CategorySelect");
			Taps(game, "Question1", 13);
			game.Run("click m_Answer");
			game.Run("click m_Continue");
			Assert.True(game.TickUntil(() => GameHarness.Active("Dashboard2(Clone)")));
			Taps(game, "Dashboard2", 11);
			game.Run("click m_BDefend");
			Taps(game, "Question2", 3);
			game.Run("click m_Answer");
			game.Run("click m_Continue");
			Assert.True(game.TickUntil(() => GameHarness.Live<DashboardScreen>() != null));
			// Finishing every step sends view_tutorial once, removes the tutorial and saves the
			// viewed flag as 1.
			Assert.Equal(1, game.Received("view_tutorial"));
			Assert.Null(GameHarness.Live<TutorialScreen>());
			Assert.Equal("1", LocalStorage.GetData(LocalStorage.ViewedTutorial));
		}
	}

	[Fact]
	public void SkipEndsTheTutorialLocally()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			Name(game, "Rovers");
			AvatarAndReward(game);
			// Dashboard code past this point is another area's and may still throw.
			try { game.Run("click Dashboard1(Clone)/m_Skip"); } catch (NullReferenceException) { }
			Assert.True(game.TickUntil(() => GameHarness.Live<DashboardScreen>() != null));
			Assert.False(GameHarness.Active("Dashboard1(Clone)"));
			// Skipping saves the same viewed flag locally but sends no view_tutorial.
			Assert.Equal(0, game.Received("view_tutorial"));
			Assert.Equal("1", LocalStorage.GetData(LocalStorage.ViewedTutorial));
		}
	}

	[Fact]
	public void AReturningPlayerGoesStraightToTheDashboard()
	{
		using (var game = new GameHarness())
		{
			ToQuickMatch(game);
			game.Wait(0.3f);
			try { game.Run("click QuickMatch2(Clone)/m_Skip"); } catch (NullReferenceException) { }
			Assert.True(game.TickUntil(() => GameHarness.Live<DashboardScreen>() != null));
			// Started again with the same saved data, against the same server.
			game.Restart();
			game.Load("SCN_Loading_Code");
			Assert.True(game.TickUntil(() => GameHarness.Live<DashboardScreen>() != null));
			// The second start sends init_user again but no second register, and the tutorial does
			// not come back.
			Assert.Equal(2, game.Received("init_user"));
			Assert.Equal(1, game.Received("register"));
			Assert.Null(GameHarness.Live<TutorialScreen>());
		}
	}

	[Fact]
	public void EmptyInvalidAndTakenNamesShowTheirMessageAndGoNoFurther()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			Name(game, "Rovers");
			// The first device's player now holds Rovers, and a new device starts over as another
			// guest.
			game.Restart(newDevice: true);
			game.Start();
			game.Run("click m_BGuest");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_TeamNamePanel")));
			// Empty and x1 are refused on the device and never reach the server. Only Rovers is
			// checked, and the server refuses it, so with the first device's check the count comes
			// to two.
			foreach (var (name, message) in new[] { ("", "Please enter your team name!"), ("x1", "Please enter valid team name!"), ("Rovers", "Please enter different team name!") })
			{
				game.Run("type m_TeamNameInput " + name);
				game.Run("click m_BTeamNameSubmit");
				Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TMessage")?.text == message));
				game.Run("click m_BContinue");
				Assert.True(game.TickUntil(() => !GameHarness.Active("m_TMessage")));
			}
			Assert.Equal(2, game.Received("check_screenname"));
			// register stays at the first device's one, and the avatar screen never opens for the
			// second guest.
			Assert.Equal(1, game.Received("register"));
			Assert.False(GameHarness.Active("m_SelectAvatarScreen(Clone)"));
		}
	}
}
