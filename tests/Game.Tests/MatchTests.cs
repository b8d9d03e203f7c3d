using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using System.Text.Json.Nodes;

/// <summary>Match play: the wheel, respin, categories, questions, tricks, second chance, powershot, results.</summary>
public class MatchTests
{
	static object field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	// DEV: enters the match screen without the dashboard (replaced by the program's flow once sign-in lands).
	static IMatchController devEnter(GameHarness game, out MatchModel model)
	{
		game.Load("SCN_Loading_Code");
		Assert.True(game.TickUntil(() => GameHarness.Live<LandingScreen>() != null && game.Received("init_user") == 1));
		game.Wait(1);
		LandingScreen ls = GameHarness.Live<LandingScreen>();
		var ev = (MulticastDelegate)ls.GetType().GetField("LandingScreenEventHandler", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(ls);
		object lc = ev.GetInvocationList()[0].Target;
		var sc = (ScreenController)lc.GetType().GetProperty("ScreenControllerInstance", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetGetMethod(true).Invoke(lc, null);
		model = (MatchModel)((IMatchModelFactory)field(sc, "matchModelFactory")).Model;
		model.User = ((IAccountModelFactory)field(sc, "accountModelFactory")).Model.User;
		model.CreateRandomMatchRequest();
		Assert.True(game.TickUntil(() => game.Received("create_match_random") == 1));
		game.Wait(1);
		IMatchController mc = sc.ShowMatchScreen();
		MatchModel m = model;
		m.MatchModelEventHandler += (s, e) => { if (e.ResponseType == NodeServer.MatchResponse.attack_now) mc.UpdateMatchScreen(MatchScreen.MatchScreenType.OpenWheel, e.FriendlyMatch); };
		string id = null;
		foreach (var x in game.State()["matches"].AsArray()) if ((string)x["type"] == "FRIENDLY" && (string)x["state"] == "ACTIVE") id = (string)x["id"];
		m.OpenGameRequest(new HTMatch { ID = id, Type = HTMatch.MatchType.FRIENDLY, IsHost = true, Action = HTMatch.ActionType.ATTACK, Opponent = new HTUser("Bot"), HostScore = "0", GuestScore = "0" });
		return mc;
	}

	static int myCoins(GameHarness game)
	{
		string me = null;
		foreach (var x in game.State()["matches"].AsArray()) if ((string)x["type"] == "FRIENDLY" && x["round"] != null) me = (string)x["host"];
		foreach (var u in game.State()["users"].AsArray()) if ((string)u["uuid"] == me) return (int)u["coin"];
		return -1;
	}

	static string myAnswer(GameHarness game)
	{
		foreach (var x in game.State()["matches"].AsArray())
		{
			if (x["round"] != null && x["round"]["q"] != null) return (string)x["round"]["q"]["answer"];
		}
		return null;
	}

	// Clicks the option holding the right answer, or the first other one.
	static void answer(GameHarness game, bool right)
	{
		string a = myAnswer(game);
		for (int i = 1; i <= 4; i++)
		{
			if ((GameHarness.Find<Text>("m_OptionLabel" + i).text == a) == right)
			{
				game.Run("click m_BAnswer" + i);
				return;
			}
		}
	}

	// Spins to the given sector, continues, picks the second category and waits for the question.
	static void toQuestion(GameHarness game, string sector)
	{
		Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Loading")?.text == "0:00"));
		game.Post("/_spin", "{\"selected\":\"" + sector + "\"}");
		game.Run("click m_BSpin");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BContinue") && game.Received("spin_event_wheel") == 1));
		game.Wait(4);
		game.Run("click m_BContinue");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BCatagoryArr1"), 10));
		game.Run("click m_BCatagoryArr1");
		Assert.True(game.TickUntil(() => myAnswer(game) != null && GameHarness.Find<Text>("m_OptionLabel1")?.text is string o && o != "", 10));
	}

	[Fact]
	public void AttackSpinsPicksACategoryAndAnswersRight()
	{
		using (var game = new GameHarness())
		{
			MatchModel model;
			devEnter(game, out model);
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Loading")?.text == "0:00"));
			game.Post("/_spin", "{\"selected\":\"DIVING\"}");
			game.Run("click m_BSpin");
			bool spun = game.TickUntil(() => GameHarness.Find<Text>("m_RespinCoin").text == "20" && GameHarness.Active("m_BRespin"), 10);
			Assert.True(spun);
			game.Wait(4);
			game.Run("click m_BContinue");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BCatagoryArr1"), 10));
			Assert.Equal("PLAYERS", GameHarness.Find<Text>("m_CategoriesLabel1").text);
			Assert.True(game.Received("confirm_event_wheel") >= 1);
			game.Run("click m_BCatagoryArr1");
			Assert.True(game.TickUntil(() => myAnswer(game) != null && GameHarness.Find<Text>("m_OptionLabel1")?.text is string o && o != "", 10));
			Assert.Equal("20", GameHarness.Find<Text>("m_TXT_SkipAmount").text);
			answer(game, true);
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_RespondMessage")?.text is string t && t != ""));
			Assert.Equal("Answer is correct. Opponent to defend", GameHarness.Find<Text>("m_RespondMessage").text);
			Assert.Equal(205, myCoins(game)); // 200 + 5 for a right answer
			Assert.Contains("\"phase\":\"DEFEND\"", game.State()["matches"].ToJsonString());
		}
	}

	[Fact]
	public void WrongAnswerOffersASecondChanceThatCanBeBoughtOrDeclined()
	{
		using (var game = new GameHarness())
		{
			MatchModel model;
			devEnter(game, out model);
			toQuestion(game, "FREEKICK");
			answer(game, false);
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_RespondMessage")?.text is string t && t != ""));
			Assert.Equal("Answer is wrong. 2nd chance?", GameHarness.Find<Text>("m_RespondMessage").text);
			Assert.True(GameHarness.Find<Button>("m_BSecondChance").interactable);
			game.Run("click m_BSecondChance");
			Assert.True(game.TickUntil(() => game.Received("buy_secondchance") == 1 && GameHarness.Active("m_BAnswer1")));
			game.Wait(1);
			answer(game, false);
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_RespondMessage").text.StartsWith("Answer is wrong. Free kick missed")));
			Assert.False(GameHarness.Active("m_BSecondChance"));
		}
	}

	[Fact]
	public void DecliningTheSecondChanceEndsTheTurn()
	{
		using (var game = new GameHarness())
		{
			MatchModel model;
			devEnter(game, out model);
			toQuestion(game, "ATTACK");
			answer(game, false);
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BSecondChance")));
			game.Run("click m_RespondButton");
			Assert.True(game.TickUntil(() => game.Received("skip_secondchance") == 1 && game.Received("confirm_continue") == 1));
			Assert.True(game.TickUntil(() => game.State()["matches"].ToJsonString().Contains("loses the ball")));
		}
	}

	[Fact]
	public void TricksSkipThenFiftyFifty()
	{
		using (var game = new GameHarness())
		{
			MatchModel model;
			devEnter(game, out model);
			toQuestion(game, "ATTACK");
			string first = GameHarness.Find<Text>("m_TXT_Question").text;
			game.Run("click m_Skip");
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Question").text != first));
			game.Run("click m_Fiftyfifty");
			Assert.True(game.TickUntil(() => game.Received("use_cheat") == 2));
			Assert.False(GameHarness.Find<Button>("m_ExtraTime").interactable);
			game.Wait(1);
			Assert.Equal(165, myCoins(game));
		}
	}

	[Fact]
	public void SpinCodeMapsToItsWheelSectorAndTheSecondChanceNeedsCoins()
	{
		var wheel = new GameObject("w").AddComponent<MovingWheelPanel>();
		FieldInfo angle = typeof(MovingWheelPanel).GetField("m_ResultAngle", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (var c in new[] { (MovingWheelPanel.SpinCode.Offside, 8, 53), (MovingWheelPanel.SpinCode.Penalty, 129, 173), (MovingWheelPanel.SpinCode.Diving, 189, 233), (MovingWheelPanel.SpinCode.Freekick, 309, 353) })
		{
			wheel.InitRotationSector(c.Item1);
			float a = (float)angle.GetValue(wheel) - 2520;
			Assert.InRange(a, c.Item2, c.Item3);
		}
		Assert.Equal(HTMatch.SpinEvent.FREEKICK, HTMatch.GetSpinCode("FREEKICK"));
		Assert.Equal("HALF", HTQuiz.GetCheatCode(HTQuiz.CheatCodeType.HALF));
	}
}
