/*
 * Runs the whole game inside GameHarness against its test server to check how the app reacts to
 * the server's pushes and to its own lifecycle. Tests sign in through the loading scene. They then
 * make the server push events through the harness's /_emit route or cut the socket through /_drop.
 * After that they tick the game until the screens, the server's log or the console output show the
 * expected result. Every test owns its harness inside a using block, so each is disposed at its
 * end. The store test alone drives the purchasing module and switches its static paid flag on only
 * inside a try/finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The server's pushes and the app's own services: maintenance, errors, disconnects, pause and resume, reminders, the store's refusal.</summary>
public class ServiceTests
{
	/// <summary>
	/// Path of the error dialog's message text, which most error pushes fill.
	/// </summary>
	const string ErrorText = "CVS_Error_Msg_Code(Clone)/m_TMessage";

	// Starts the game and waits until the new player's init_user has been answered.
	static void SignIn(GameHarness game)
	{
		game.Load("SCN_Loading_Code");
		// Received counts the messages the server got under an event. Passing the output as the
		// failure message shows the game's log if the start stalls.
		Assert.True(game.TickUntil(() => game.Received("init_user") == 1), game.Output);
		game.Wait(1);
	}

	static void Emit(GameHarness game, string ev, string data)
	{
		// The data is spliced in raw, so callers pass ready JSON, and the event name must hold no
		// quote.
		game.Post("/_emit", "{\"event\":\"" + ev + "\",\"data\":" + data + "}");
	}

	[Fact]
	public void MaintenancePushShowsTheNoticeHidesItOnLandingAndContinueQuits()
	{
		using (var game = new GameHarness())
		{
			SignIn(game);
			// A push with maintenance 1 raises the notice with its message, and 0 takes it down.
			// This first round runs on the landing screen, before the player has a team.
			Emit(game, "under_maintenance", "{\"maintenance\":1,\"message\":\"Back at noon\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text("CVS_Maintenance_Code(Clone)/m_TMessage") == "Back at noon"));
			Emit(game, "under_maintenance", "{\"maintenance\":0,\"message\":\"\"}");
			Assert.True(game.TickUntil(() => GameHarness.Live<MaintenanceScreen>() == null));
			// On the dashboard, the end of maintenance takes the notice down too.
			game.SignIn("Mainz");
			Emit(game, "under_maintenance", "{\"maintenance\":1,\"message\":\"Back at one\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text("CVS_Maintenance_Code(Clone)/m_TMessage") == "Back at one"));
			Emit(game, "under_maintenance", "{\"maintenance\":0,\"message\":\"\"}");
			Assert.True(game.TickUntil(() => GameHarness.Live<MaintenanceScreen>() == null));
			Emit(game, "under_maintenance", "{\"maintenance\":1,\"message\":\"Again\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text("CVS_Maintenance_Code(Clone)/m_TMessage") == "Again"));
			// Continue on the notice asks the engine to quit and reports the app status, but it
			// never sends confirm_maintenance.
			game.Run("click CVS_Maintenance_Code(Clone)/m_BContinue");
			Assert.True(EngineHost.QuitRequested);
			Assert.True(game.TickUntil(() => game.Received("update_app_status") == 1));
			Assert.Equal(0, game.Received("confirm_maintenance"));
		}
	}

	[Fact]
	public void ErrorPushShowsItsMessageAndAnUnlistedCodeClosesTheConnection()
	{
		using (var game = new GameHarness())
		{
			SignIn(game);
			Emit(game, "error", "{\"code\":\"NOT_ENOUGH_CASH\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text(ErrorText) == "Not enough cash!"));
			game.Run("click CVS_Error_Msg_Code(Clone)/m_BContinue");
			Assert.True(game.TickUntil(() => GameHarness.Live<ErrorScreen>() == null));

			// An unlisted code shows the generic failure text, closes every socket and leaves the
			// landing screen up. After Continue the game can no longer send init_device.
			Emit(game, "error", "{\"code\":\"NUDGE_SELF\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text(ErrorText) == "connection failure"));
			Assert.True(game.TickUntil(() => game.State()["sockets"].AsArray().Count == 0));
			Assert.NotNull(GameHarness.Live<LandingScreen>());
			game.Run("click CVS_Error_Msg_Code(Clone)/m_BContinue");
			Assert.True(game.TickUntil(() => game.Output.Contains("init_device not sent")));
		}
	}

	[Fact]
	public void EachErrorCodeTakesItsBranch()
	{
		using (var game = new GameHarness())
		{
			SignIn(game);
			// sent counts messages by event, and lastDuid reads the duid of the latest init_device
			// the server received.
			Func<string, int> sent = game.Received;
			Func<string> lastDuid = () => (string)game.LastSent("init_device")["duid"];
			// Codes match as strings, so "11" gives the same message as NOT_ENOUGH_CASH, while the
			// bare number 11 further down is ignored.
			foreach (var (code, message) in new[] { ("TOURNAMENT_LEVEL_TOO_LOW", "Your level is too low!"), ("11", "Not enough cash!"),
				("INCOMPLETE_INFORMATION", "Incomplete information"), ("MATCH_EXPIRED", "Match expired!") })
			{
				Emit(game, "error", "{\"code\":\"" + code + "\"}");
				Assert.True(game.TickUntil(() => GameHarness.Text(ErrorText) == message), code);
			}
			// Device errors sign in again: DEVICE_NOT_LOGIN with the same device, the others as a new device.
			foreach (var (code, duid) in new[] { ("DEVICE_NOT_LOGIN", (string)game.State()["devices"][0]["duid"]), ("INVALID_DEVICE_ID", ""), ("5", ""), ("INVALID_USER_ACCOUNT", "") })
			{
				int before = sent("init_user");
				// Device errors arrive in status, not code. Each must cause exactly one more
				// init_user, and an empty duid marks a sign-in as a new device.
				Emit(game, "error", "{\"status\":\"" + code + "\"}");
				Assert.True(game.TickUntil(() => sent("init_user") == before + 1), code);
				Assert.Equal(duid, lastDuid());
			}
			int users = sent("init_user"), devices = sent("init_device");
			// ALREADY_LOGGED_IN signs in again on the same device: init_user rises by one while
			// init_device stays where it was.
			Emit(game, "error", "{\"code\":\"ALREADY_LOGGED_IN\"}");
			Assert.True(game.TickUntil(() => sent("init_user") == users + 1));
			Assert.Equal(devices, sent("init_device"));
			// A numeric code, NONE or no code changes nothing on screen and sends nothing.
			Emit(game, "error", "{\"code\":11}");
			Emit(game, "error", "{\"code\":\"NONE\"}");
			Emit(game, "error", "{}");
			// Waiting for the log line of the last, empty push puts the checks after all three.
			// The dialog still holds the last message it showed.
			Assert.True(game.TickUntil(() => game.Output.Contains("name=error, data={}")));
			Assert.Equal(users + 1, sent("init_user"));
			Assert.Equal("Match expired!", GameHarness.Text(ErrorText));
			// This code shows the migration message and then signs in as a new device, hence the
			// empty duid.
			Emit(game, "error", "{\"code\":\"LOGGED_IN_TO_ANOTHER_DEVICE\"}");
			Assert.True(game.TickUntil(() => GameHarness.Text(ErrorText) == "your account has already been migrated"));
			Assert.True(game.TickUntil(() => sent("init_user") == users + 2));
			Assert.Equal("", lastDuid());
			// On the landing it shows the login panel again, and the error handler throws nothing.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_LoginPanel")));
			Assert.DoesNotContain("connectionHandler failure", game.Output);
		}
	}

	[Fact]
	public void ConnectionLossShowsTheMessageAndTheReconnectSignsInAgain()
	{
		using (var game = new GameHarness())
		{
			SignIn(game);
			// Cutting the socket from the server side shows the disconnect message over the
			// landing screen. Once the game reconnects, the dialog closes and a second init_device
			// and a second init_user follow.
			game.Post("/_drop", "{}");
			Assert.True(game.TickUntil(() => GameHarness.Text(ErrorText) == "You were disconnected from the server"));
			Assert.NotNull(GameHarness.Live<LandingScreen>());
			Assert.True(game.TickUntil(() => game.Received("init_device") == 2 && GameHarness.Live<ErrorScreen>() == null));
			Assert.True(game.TickUntil(() => game.Received("init_user") == 2));
		}
	}

	[Fact]
	public void PauseAndResumeReportTheStatusAndAResumeWithTheSocketDownReloads()
	{
		using (var game = new GameHarness())
		{
			SignIn(game);
			game.Run("pause");
			game.Run("resume");
			Assert.True(game.TickUntil(() => game.Received("update_app_status") == 2));
			JsonArray log = game.ServerLog();
			// The server's log must hold active 0 for the pause and then active 1 for the resume,
			// in that order.
			Assert.Equal(new[] { "0", "1" }, log.Where(e => (string)e["event"] == "update_app_status").Select(e => (string)e["data"]["active"]));

			Emit(game, "error", "{\"code\":\"NUDGE_SELF\"}");
			Assert.True(game.TickUntil(() => game.Output.Contains("name=close")));
			// With the socket closed by the unlisted error, a resume reloads the loading screen
			// and registers again with the device id it already had.
			game.Run("resume");
			Assert.True(game.TickUntil(() => GameHarness.Live<LoadingScreen>() != null));
			Assert.True(game.TickUntil(() => game.Received("init_device") == 2));
			string duid = (string)game.LastSent("init_device")["duid"];
			Assert.Equal((string)game.State()["devices"][0]["duid"], duid);
		}
	}

	[Fact]
	public void AFirstStartAndAResumeOnANewDaySchedulesThreeRemindersOnlyOnceADay()
	{
		using (var game = new GameHarness())
		{
			// A first start schedules the three once the socket has connected and the push id is known.
			SignIn(game);
			// The three reminders exist only once the push id is known, so the test waits for both
			// the server's list and the saved id list.
			Assert.True(game.TickUntil(() => game.State()["notifications"].AsArray().Count == 3 && LocalStorage.GetData(LocalStorage.LocalNotificationIdList)?.Split(',').Length == 3));
			Assert.Equal(DateTime.Now.DayOfYear.ToString(), LocalStorage.GetData(LocalStorage.DayOfYear));
			// A resume on a new day replaces them.
			string first = LocalStorage.GetData(LocalStorage.LocalNotificationIdList);
			// No real day of the year is 0, so the next resume always sees a new day.
			LocalStorage.SetData(LocalStorage.DayOfYear, "0");
			game.Run("pause");
			game.Run("resume");
			// The new ids must share none with the first set, which shows the old reminders were
			// replaced, not kept.
			Assert.True(game.TickUntil(() => game.State()["notifications"].AsArray().Count == 3 && LocalStorage.GetData(LocalStorage.LocalNotificationIdList) is string ids && ids.Split(',').Length == 3 && !ids.Split(',').Intersect(first.Split(',')).Any()));

			JsonArray notes = game.State()["notifications"].AsArray();
			string player = (string)game.ServerLog().First(e => (string)e["event"] == "init_device")["data"]["device_token"];
			// Each send_after is parsed with the universal full date pattern and rounded to whole
			// days from now. The reminders fall 4, 18 and 32 days out, and each goes to the device
			// token sent in init_device.
			int[] days = notes.Select(n => (int)Math.Round((DateTime.ParseExact((string)n["send_after"], "U", CultureInfo.CurrentCulture) - DateTime.UtcNow).TotalDays)).ToArray();
			Assert.Equal(new[] { 4, 18, 32 }, days.OrderBy(d => d));
			Assert.All(notes, n => Assert.Equal(player, (string)n["include_player_ids"][0]));
			Assert.Equal(notes.Select(n => (string)n["id"]).OrderBy(i => i), LocalStorage.GetData(LocalStorage.LocalNotificationIdList).Split(',').OrderBy(i => i));

			game.Run("pause");
			game.Run("resume");
			game.Wait(3);
			// The creation line appears twice, once for the first start and once for the new-day
			// resume. The last resume on the same day adds none, and three reminders remain.
			Assert.Equal(2, game.Output.Split("createOneSignalNotification:").Length - 1);
			Assert.Equal(3, game.State()["notifications"].AsArray().Count);
		}
	}

	[Fact]
	public void APurchaseIsRefusedUnpaidAndAPaidOneFailsTheReceiptCheck()
	{
		using (var game = new GameHarness())
		{
			// The store model runs on its own, outside any screen, and its handler records every
			// response type it raises.
			var store = new PlaystoreModel();
			var events = new List<PlaystoreModelEventArgs.ResponseTypes>();
			store.PlaystoreModelEventHandler += (s, e) => events.Add(e.ResponseType);
			var items = new Dictionary<HTStore.StoreType, List<HTStore>>
			{
				{ HTStore.StoreType.COIN, new List<HTStore> { new HTStore { Name = "100 coins", Code = "coin_100", StoreProductId = "coin_100" } } },
			};
			store.InitStoreListing(items);
			Assert.True(game.TickUntil(() => events.Contains(PlaystoreModelEventArgs.ResponseTypes.init_success)));

			store.PurchaseItemFromStore("coin_100");
			Assert.True(game.TickUntil(() => game.Output.Contains("Reason: PaymentDeclined")));
			// TestPaid makes the module report a paid purchase, which then fails the receipt
			// check. The flag is static, so the finally clears it even if the wait fails.
			StandardPurchasingModule.TestPaid = true;
			try
			{
				store.PurchaseItemFromStore("coin_100");
				Assert.True(game.TickUntil(() => game.Output.Contains("Invalid - Purchase")));
			}
			finally
			{
				StandardPurchasingModule.TestPaid = false;
			}
			// Neither the declined nor the invalid purchase raises an event, so init_success stays
			// the only one.
			Assert.Equal(new[] { PlaystoreModelEventArgs.ResponseTypes.init_success }, events);
		}
	}
}
