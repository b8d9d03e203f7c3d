/*
 * Checks the game's start through the loading scene. App data is fetched, the version is checked
 * against it, the socket connects and the landing screen appears. Flags passed to GameHarness
 * change what the harness serves, so the update gate and the missing-data paths can be reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start: app data, the update gate, the connection and the landing screen.</summary>
public class StartTests
{
	[Fact]
	public void StartLoadsAppDataConnectsAndShowsTheLandingScreen()
	{
		using (var game = new GameHarness())
		{
			game.Load("SCN_Loading_Code");
			Slider bar = GameHarness.Find<Slider>("m_LoadingBar");
			Assert.NotNull(bar);
			// The loading bar must fill to 1, and the landing screen and the FootballKing
			// component must then be live, before the device registers.
			Assert.True(game.TickUntil(() => bar.value == 1));
			Assert.True(game.TickUntil(() => GameHarness.Live<LandingScreen>() != null));
			Assert.NotNull(GameHarness.Live<FootballKing>());
			Assert.True(game.TickUntil(() => game.Received("init_device") == 1));
			Assert.Contains("England", game.Output);
		}
	}

	[Fact]
	public void AppDataWithoutThisVersionShowsOnlyTheUpdatePanel()
	{
		using (var game = new GameHarness("--outdated"))
		{
			game.Load("SCN_Loading_Code");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_UpdatePanel")));
			game.Wait(2);
			Assert.Null(GameHarness.Live<LandingScreen>());
			// With this version absent from the app data, only the update panel shows. There is no
			// landing screen and no message to the server, even after two seconds.
			Assert.Empty(game.ServerLog());
			game.Run("click m_BDownload");
			Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.footballapp", game.Output);
		}
	}

	[Fact]
	public void AFailedAppDataRequestStoresNoAppDataAndTheGameGoesBackToTheLoadingScene()
	{
		using (var game = new GameHarness("--no-appdata"))
		{
			game.Load("SCN_Loading_Code");
			// A larger limit is passed here than elsewhere, and the output is the failure message
			// so a stalled request shows the game's log.
			Assert.True(game.TickUntil(() => game.Output.Contains("App data not found!"), 10), game.Output);
			Assert.True(game.TickUntil(() => GameHarness.Live<LoadingScreen>() != null));
			Assert.Null(GameHarness.Live<FootballKing>());
			Assert.Empty(game.ServerLog());
		}
	}

	[Fact]
	public void WithoutAppDataTheGameGoesBackToTheLoadingScene()
	{
		using (var game = new GameHarness())
		{
			// Loading the main scene directly, with no app data stored, logs the missing data and
			// sends the game back to the loading scene.
			game.Load("SCN_FootballKing");
			Assert.True(game.TickUntil(() => GameHarness.Live<LoadingScreen>() != null));
			Assert.Contains("App data not found!", game.Output);
		}
	}
}
