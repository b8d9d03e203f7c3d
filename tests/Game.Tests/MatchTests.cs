using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

	[Fact]
	public void Dev()
	{
		using (var game = new GameHarness())
		{
			MatchModel model;
			devEnter(game, out model);
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BSpin")));
			game.Wait(1);
			game.Run("show");
			System.IO.File.WriteAllText("/tmp/issue6/out.txt", game.Output);
			game.Run("click m_BSpin");
			game.Wait(6);
			game.Run("show");
			System.IO.File.WriteAllText("/tmp/issue6/out2.txt", game.Output);
		}
	}
}
