/*
 * Checks the dashboard's store, banner carousel, settings, account reset and about screen through
 * GameHarness, plus how the account model files the server's store_items list. Most tests start
 * from dashboard, which loads the game, signs a new guest in and waits for the first load's
 * banners. Banner pages are tapped through the event system, because their buttons share one name.
 * listed builds a bare socket and AccountModel against the harness's server. It pushes a
 * store_items event and returns the dictionary the model files, keyed by store type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The dashboard's store, banners, settings, account reset and about screen.</summary>
public class StoreSettingsTests
{
	// A new guest on the dashboard with the first load's banners up.
	static GameHarness dashboard(string team)
	{
		// The caller owns the harness and must dispose it, as each test does with using.
		var game = new GameHarness();
		game.Load("SCN_Loading_Code");
		game.SignIn(team);
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BannerScreen(Clone)")));
		return game;
	}

	// A tap on this object through the event system (the player names objects, and the banner pages share one).
	static void tap(GameHarness game, Component c)
	{
		var pointer = new PointerEventData(EventSystem.current);
		// Pointer down is sent before click, as a touch would send them, and the half-second wait
		// lets the tapped screen open.
		ExecuteEvents.Execute(c.gameObject, pointer, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.Execute(c.gameObject, pointer, ExecuteEvents.pointerClickHandler);
		game.Wait(0.5f);
	}

	static Button[] bannerButtons()
	{
		// Only active pages count, so the indexes the tests use follow the visible carousel order.
		return GameHarness.Live<BannerScreen>().GetComponentsInChildren<BannerDetails>()
			.Where(b => b.gameObject.activeInHierarchy).Select(b => b.GetComponentInChildren<Button>()).ToArray();
	}

	[Fact]
	public void TheStoreListsItsPagesAndAPurchaseIsRefusedAndGrantsNothing()
	{
		using (var game = dashboard("Buyers"))
		{
			// The second banner opens the store's landing page.
			tap(game, bannerButtons()[1]);
			Assert.True(game.TickUntil(() => GameHarness.Active("m_StoreLandingPanel/m_BCoin")));
			game.Run("click m_BCoin");
			// Opening the coin page turns on the third store toggle.
			Assert.Equal("on", GameHarness.Find<Toggle>("m_StoreToggles2").isOn ? "on" : "off");
			Assert.Equal("500 Coins", GameHarness.Text("m_StoreCoinPanel/m_CoinPanel(Clone)/m_TLabel"));
			int coin = (int)game.Me()["coin"];
			game.Run("click m_StoreCoinPanel/m_CoinPanel(Clone)/m_BPurchase");
			// Unpaid, the purchase fails as declined. Paid, it fails the receipt check. Neither
			// sends store_buy, shows the thanks panel or changes the player's coins.
			Assert.True(game.TickUntil(() => game.Output.Contains("Reason: PaymentDeclined")));
			Assert.Contains("Purchase Failed: coin_500", game.Output);
			try
			{
				StandardPurchasingModule.TestPaid = true;
				game.Run("click m_StoreCoinPanel/m_CoinPanel(Clone)/m_BPurchase");
				Assert.True(game.TickUntil(() => game.Output.Contains("Invalid receipt, not unlocking content")));
			}
			finally
			{
				StandardPurchasingModule.TestPaid = false;
			}
			game.Wait(1);
			Assert.Equal(0, game.Received("store_buy"));
			Assert.False(GameHarness.Active("m_ThankyouPanel"));
			Assert.Equal(coin, (int)game.Me()["coin"]);
			game.Run("click m_StoreScreen(Clone)/m_BClose");
			game.Wait(1);
			// The add-stamina button opens the store straight on the stamina page, with the first
			// toggle on.
			game.Run("click m_BAddStamina");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_StoreStaminaPanel/m_StaminaPanel(Clone)")));
			Assert.True(GameHarness.Find<Toggle>("m_StoreToggles0").isOn);
			game.Run("click m_StoreScreen(Clone)/m_BClose");
			game.Wait(1);
			game.Run("click m_BStore");
			// Each opening of the store asks for store_list: the banner, the stamina button and
			// the store button make three.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_StoreLandingPanel") && game.Received("store_list") == 3));
		}
	}

	[Fact]
	public void TheFirstLoadShowsTheBannerCarouselWhoseLinksOpen()
	{
		using (var game = dashboard("Banners"))
		{
			// The banners are listed once, three pages show, and the first page's toggle starts
			// on.
			Assert.Equal(1, game.Received("list_banner"));
			Assert.Equal(3, bannerButtons().Length);
			Assert.True(GameHarness.Find<Toggle>("m_Toggle(Clone)0").isOn);
			// Turning page three's toggle on turns page one's off.
			game.Run("toggle m_Toggle(Clone)2");
			Assert.True(GameHarness.Find<Toggle>("m_Toggle(Clone)2").isOn);
			Assert.False(GameHarness.Find<Toggle>("m_Toggle(Clone)0").isOn);
			// The first banner opens its external link. The third closes the carousel and opens
			// the tournament games panel.
			tap(game, bannerButtons()[0]);
			Assert.Contains("OpenURL: https://example.com/news", game.Output);
			tap(game, bannerButtons()[2]);
			Assert.True(game.TickUntil(() => !GameHarness.Active("m_BannerScreen(Clone)") && GameHarness.Active("m_TournamentGamesPanel")));
		}
	}

	[Fact]
	public void ASecondInitOfTheCarouselReplacesItsPagesAndTheirToggles()
	{
		using (var game = dashboard("Banners"))
		{
			BannerScreen screen = GameHarness.Live<BannerScreen>();
			// A second Init with two banners must leave two pages and two active toggles,
			// replacing the three already there.
			screen.Init(new[]
			{
				new HTBanner("1", HTBanner.BannerCategories.EXTERNAL, game.Url + "/images/banner_news.png", "https://example.com/news", null),
				new HTBanner("2", HTBanner.BannerCategories.STORE, game.Url + "/images/banner_store.png", null, null),
			});
			game.Wait(0.5f);
			Assert.Equal(2, bannerButtons().Length);
			Assert.Equal(2, screen.GetComponentsInChildren<Toggle>().Count(t => t.gameObject.activeInHierarchy));
		}
	}

	[Fact]
	public void SettingsApplyAtOnceAreSavedAndTheServersPushSetsThem()
	{
		using (var game = dashboard("Settlers"))
		{
			game.Run("click m_BannerScreen(Clone)/m_BClose");
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BSettings");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_SettingScreen(Clone)/m_SMusic")));
			game.Wait(0.5f);
			// The music slider applies at once to the media manager. Each slider change is saved,
			// so two changes send two save_setting messages. The last one carries both zeros and
			// sfx still at 1.
			game.Run("slide m_SMusic 0");
			Assert.Equal(0f, MediaManager.Instance.MusicVolume);
			game.Run("slide m_SldNTournament 0");
			Assert.True(game.TickUntil(() => game.Received("save_setting") == 2));
			JsonNode saved = game.LastSent("save_setting");
			Assert.Equal("0", (string)saved["music"]);
			Assert.Equal("0", (string)saved["notifytournament"]);
			Assert.Equal("1", (string)saved["sfx"]);
			game.Run("click m_SettingScreen(Clone)/m_BClose");
			// A settings push sets the volumes at once, and the settings screen shows the pushed
			// values on its next opening, request notifications included.
			game.Post("/_emit", "{\"event\":\"settings\",\"data\":{\"audio\":{\"music\":1,\"sfx\":0},\"notify\":{\"request\":0,\"tournament\":1,\"stamina\":1}}}");
			Assert.True(game.TickUntil(() => MediaManager.Instance.SoundFXVolume == 0f));
			Assert.Equal(1f, MediaManager.Instance.MusicVolume);
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BSettings");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_SettingScreen(Clone)/m_SldSfx")));
			Assert.Equal(0f, GameHarness.Find<Slider>("m_SldSfx").value);
			Assert.Equal(0f, GameHarness.Find<Slider>("m_SldNRequest").value);
			Assert.Equal(1f, GameHarness.Find<Slider>("m_SMusic").value);
		}
	}

	[Fact]
	public void ResetTheAccountStartsANewPlayerAtTheLoginPanel()
	{
		using (var game = dashboard("Resetters"))
		{
			// old is the player's id before the reset. The reset must send it, then register again
			// with an empty duid and an empty uuid.
			string old = game.MyId();
			game.Run("click m_BannerScreen(Clone)/m_BClose");
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BSettings");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_SettingScreen(Clone)/m_BReset")));
			game.Wait(0.5f);
			game.Run("click m_BReset");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_PExitAppPopup")));
			// The reset asks first with a warning popup, and only Yes goes on.
			Assert.StartsWith("Warning!!! Are you sure you want to reset account?", GameHarness.Text("m_PExitAppPopup/m_TPopupMessage"));
			game.Run("click m_BExitAppYes");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_LoginPanel") && game.Received("init_user") == 2));
			Assert.Equal(old, (string)game.LastSent("reset_account")["uuid"]);
			Assert.Equal("", (string)game.LastSent("init_device")["duid"]);
			Assert.Equal("", (string)game.LastSent("init_user")["uuid"]);
			Assert.NotEqual(old, game.MyId());
			Assert.Null(GameHarness.Live<DashboardScreen>());
		}
	}

	[Fact]
	public void AboutShowsTheVersionAndOpensEachLink()
	{
		using (var game = dashboard("Readers"))
		{
			game.Run("click m_BannerScreen(Clone)/m_BClose");
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BAbout");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_AboutScreen(Clone)/m_TVersion") == TrackedBundleVersion.Current.version));
			foreach (string link in new[] { "m_THT123Link", "m_TCompassLink", "m_TTermofService", "m_TAskFootballLink" })
			{
				game.Run("click " + link);
			}
			// Counting the output lines that start with the open prefix checks that each of the
			// four links opened a page.
			Assert.Equal(4, game.Output.Split('\n').Count(l => l.StartsWith("OpenURL: http://www.")));
			Assert.Contains("OpenURL: http://www.football-quiz.example/quiz/index.php/terms-of-services/", game.Output);
		}
	}

	// The rules the store's pages rest on: how store_items' categories and packages are filed.
	static Dictionary<HTStore.StoreType, List<HTStore>> listed(GameHarness game, string list)
	{
		// The model gets its own socket on a bare GameObject, so the store list is filed without
		// any screen. Its AccountModel gets null as the second argument.
		var socket = new GameObject("socket").AddComponent<SocketIO.SocketIOComponent>();
		socket.url = game.Url;
		var model = new AccountModel(new HTSocketModel(socket), null);
		// The test waits for the connection before it asks the server to push, and then waits
		// until the model's StoreDict is set.
		Assert.True(game.TickUntil(() => socket.IsConnected));
		game.Post("/_emit", "{\"event\":\"store_items\",\"data\":{\"list\":" + list + "}}");
		Assert.True(game.TickUntil(() => model.StoreDict != null));
		return model.StoreDict;
	}

	static string item(string name, string units, int promotion = 0)
	{
		// units holds space-separated UNIT:QTY pairs, so "COIN:1000 CASH:50" becomes two package
		// entries, each quantity sent as a string.
		string package = string.Join(",", units.Split(' ').Select(u => "{\"unit\":\"" + u.Split(':')[0] + "\",\"qty\":\"" + u.Split(':')[1] + "\"}"));
		// The code is the lowercased name, and promotion goes in as a number, where 1 marks a
		// promotion.
		return "{\"name\":\"" + name + "\",\"code\":\"" + name.ToLower() + "\",\"promotion\":" + promotion + ",\"package\":[" + package + "]}";
	}

	[Fact]
	public void StoreCategoriesAndBundles()
	{
		using (var game = new GameHarness())
		{
			// The list repeats COIN, sends two-unit items under PASS and BUNDLE, puts a coin-only
			// item under CASH and uses the unknown category GEMS.
			var dict = listed(game, "[" +
				"{\"category\":\"COIN\",\"items\":[" + item("Small", "COIN:500") + "]}," +
				"{\"category\":\"PASS\",\"items\":[" + item("Pass", "CASH:100 STAMINA:10") + "]}," +
				"{\"category\":\"BUNDLE\",\"items\":[" + item("Duo", "COIN:1000 CASH:50", 1) + "]}," +
				"{\"category\":\"COIN\",\"items\":[" + item("Big", "COIN:1200") + "]}," +
				"{\"category\":\"CASH\",\"items\":[" + item("Odd", "COIN:7") + "]}," +
				"{\"category\":\"GEMS\",\"items\":[" + item("Gem", "GEM:1") + "]}]");
			// A repeated category adds to its page; a one-unit package stays in its category whatever the unit.
			Assert.Equal(new[] { "Small", "Big" }, dict[HTStore.StoreType.COIN].Select(s => s.Name));
			Assert.Equal("Odd", dict[HTStore.StoreType.CASH].Single().Name);
			Assert.Null(dict[HTStore.StoreType.CASH][0].BundleContent);
			// A package of more units is a bundle, whatever its category; its code is the store's product id.
			Assert.Equal(new[] { "Pass", "Duo" }, dict[HTStore.StoreType.BUNDLE].Select(s => s.Name));
			Assert.False(dict.ContainsKey(HTStore.StoreType.PASS));
			HTStore duo = dict[HTStore.StoreType.BUNDLE][1];
			// Bundle contents are keyed by unit type and keep each quantity as the string sent. A
			// unit missing from the package has no key.
			Assert.Equal("1000", duo.BundleContent[HTStore.StoreType.COIN]);
			Assert.Equal("50", duo.BundleContent[HTStore.StoreType.CASH]);
			Assert.False(duo.BundleContent.ContainsKey(HTStore.StoreType.STAMINA));
			Assert.True(duo.Promotion);
			// The product id equals the code, so "Duo" is bought as "duo".
			Assert.Equal("duo", duo.StoreProductId);
			// An unknown category is filed as NONE, which no page shows.
			Assert.Equal("Gem", dict[HTStore.StoreType.NONE].Single().Name);
		}
	}

}
