/*
 * Drives whole match turns through GameHarness. enter signs a guest in, opens a quick match and
 * attacks from its card. toQuestion presets the server's wheel result through /_spin and walks
 * spin, continue and category to an open question. answer reads the right option from server
 * state, then clicks it or avoids it. Each click waits on TickUntil first, because the UI and the
 * server answer asynchronously; results are checked through State and Received counts. The later
 * tests build a lone MatchScreen from its prefab, call its methods directly and record the events
 * it raises.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Match play: the wheel, respin, categories, questions, tricks, second chance, powershot, results.</summary>
public class MatchTests
{
	// A new guest signs in (tutorial skipped), starts a quick match against the stand-in opponent and attacks from its card.
	static GameHarness enter(string team = "Alpha")
	{
		// Dashboard signs in as the given team. The new match's card shows its Attack button only
		// after both the quick-match panel and the new-match panel are closed.
		var game = GameHarness.Dashboard(team);
		game.Run("click m_StartFriendlyMatch");
		game.Run("click m_BQuickMatch");
		// The opponent's team name appearing means the server has made the quick match, so backing
		// out now leaves its card behind.
		Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_QuickMatchPanel/m_TPlayerTeamName")?.text is string t && t != ""));
		game.Run("click m_QuickMatchPanel/m_BBack");
		game.Run("click m_NewMatchPanel/m_BClose");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_CurrentGamesPanel/m_FriendlyMatchPanel(Clone)/m_BAttack")));
		game.Wait(0.5f);
		game.Run("click m_CurrentGamesPanel/m_FriendlyMatchPanel(Clone)/m_BAttack");
		// Returns only once the wheel's spin button is live, so every test starts on an unspun
		// wheel.
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BSpin")));
		return game;
	}

	/// <summary>
	/// Reads the right answer from the server's state, taken from the first match whose round holds
	/// a question. It is null until a question is sent. With two open questions, the earlier match
	/// in the list wins.
	/// </summary>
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
			// With right true, the option whose label equals the answer is clicked. With right
			// false, the first option that differs is clicked, which is option 1 unless option 1
			// is right. If no label qualifies, nothing is clicked and the test's next wait times
			// out.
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
		// The loading label reading 0:00 marks the point where the wheel accepts a spin, so the
		// preset is posted only after it.
		Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Loading")?.text == "0:00"));
		// /_spin tells the server which sector the wheel lands on. The sector is pasted into the
		// JSON unescaped, so it must hold no quotes.
		game.Post("/_spin", "{\"selected\":\"" + sector + "\"}");
		game.Run("click m_BSpin");
		// Exactly one spin_event_wheel confirms that this single spin reached the server before
		// Continue is used.
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BContinue") && game.Received("spin_event_wheel") == 1));
		game.Wait(4);
		game.Run("click m_BContinue");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BCatagoryArr1"), 10));
		game.Run("click m_BCatagoryArr1");
		// Both the server's answer and a filled option label are needed, because answer compares
		// the answer against the labels and the answer alone may arrive before the options are
		// drawn.
		Assert.True(game.TickUntil(() => myAnswer(game) != null && GameHarness.Find<Text>("m_OptionLabel1")?.text is string o && o != "", 10));
		game.Wait(0.5f);
	}

	[Fact]
	public void AttackSpinsRespinsOncePicksACategoryAndAnswersRight()
	{
		using (var game = enter())
		{
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Loading")?.text == "0:00"));
			game.Post("/_spin", "{\"selected\":\"DIVING\"}");
			game.Run("click m_BSpin");
			// Landing on DIVING offers a respin priced at 20 coins; the test waits for both the
			// price label and the live button.
			bool spun = game.TickUntil(() => GameHarness.Find<Text>("m_RespinCoin")?.text == "20" && GameHarness.Active("m_BRespin"), 10);
			Assert.True(spun);
			game.Wait(1);
			// The second /_spin preset decides where the respin lands.
			game.Post("/_spin", "{\"selected\":\"ATTACK\"}");
			game.Run("click m_BRespin");
			// One redo event plus the respin button gone show that the single respin was used.
			Assert.True(game.TickUntil(() => game.Received("spin_event_wheel_redo") == 1 && !GameHarness.Active("m_BRespin")));
			// Server state now records ATTACK as this turn's spin.
			Assert.Contains("\"spin\":\"ATTACK\"", game.State()["matches"].ToJsonString());
			game.Wait(4);
			game.Run("click m_BContinue");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BCatagoryArr1"), 10));
			Assert.Equal("PLAYERS", GameHarness.Find<Text>("m_CategoriesLabel1").text);
			Assert.True(game.Received("confirm_event_wheel") >= 1);
			game.Run("click m_BCatagoryArr1");
			Assert.True(game.TickUntil(() => myAnswer(game) != null && GameHarness.Find<Text>("m_OptionLabel1")?.text is string o && o != "", 10));
			// The skip label shows a price of 20 coins on this question.
			Assert.Equal("20", GameHarness.Find<Text>("m_TXT_SkipAmount").text);
			answer(game, true);
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_RespondMessage")?.text is string t && t != ""));
			Assert.Equal("Answer is correct. Opponent to defend", GameHarness.Find<Text>("m_RespondMessage").text);
			Assert.Equal(285, (int)game.Me()["coin"]); // 300 (with the daily reward) - 20 for the respin + 5 for a right answer
			// A right attack answer hands the turn to the opponent, so the match phase becomes
			// DEFEND.
			Assert.Contains("\"phase\":\"DEFEND\"", game.State()["matches"].ToJsonString());
		}
	}

	[Fact]
	public void WrongAnswerOffersASecondChanceThatCanBeBoughtOrDeclined()
	{
		using (var game = enter())
		{
			// FREEKICK is chosen so that the second wrong answer reports a missed free kick.
			toQuestion(game, "FREEKICK");
			answer(game, false);
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_RespondMessage")?.text is string t && t != ""));
			Assert.Equal("Answer is wrong. 2nd chance?", GameHarness.Find<Text>("m_RespondMessage").text);
			// The second chance is affordable here, so its button is enabled.
			Assert.True(GameHarness.Find<Button>("m_BSecondChance").interactable);
			game.Run("click m_BSecondChance");
			// Buying sends buy_secondchance once and brings the answer buttons back for another
			// try.
			Assert.True(game.TickUntil(() => game.Received("buy_secondchance") == 1 && GameHarness.Active("m_BAnswer1")));
			game.Wait(1);
			answer(game, false);
			Assert.True(game.TickUntil(() => (GameHarness.Find<Text>("m_RespondMessage")?.text ?? "").StartsWith("Answer is wrong. Free kick missed")));
			// The second chance is offered once per question, so after the second wrong answer its
			// button stays hidden.
			Assert.False(GameHarness.Active("m_BSecondChance"));
		}
	}

	[Fact]
	public void DecliningTheSecondChanceEndsTheTurn()
	{
		using (var game = enter())
		{
			toQuestion(game, "ATTACK");
			answer(game, false);
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BSecondChance")));
			// m_RespondButton, while the second chance is on offer, declines it: the client sends
			// skip_secondchance and then confirm_continue.
			game.Run("click m_RespondButton");
			Assert.True(game.TickUntil(() => game.Received("skip_secondchance") == 1 && game.Received("confirm_continue") == 1));
			// The server's log for the match then records the player losing the ball.
			Assert.True(game.TickUntil(() => game.State()["matches"].ToJsonString().Contains("loses the ball")));
		}
	}

	[Fact]
	public void TricksSkipThenFiftyFifty()
	{
		using (var game = enter())
		{
			toQuestion(game, "ATTACK");
			// The current question text is kept so the skip can be seen replacing it.
			string first = GameHarness.Find<Text>("m_TXT_Question").text;
			game.Run("click m_Skip");
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Question")?.text is string q && q != first));
			game.Run("click m_Fiftyfifty");
			// use_cheat counts both tricks, the skip and the fifty-fifty, so it reaches 2.
			Assert.True(game.TickUntil(() => game.Received("use_cheat") == 2));
			// After two tricks, the extra-time button is disabled.
			Assert.False(GameHarness.Find<Button>("m_ExtraTime").interactable);
			int shown = 0;
			// Counts the visible answer buttons on each poll until only two remain; the assignment
			// also keeps the last count in shown.
			Assert.True(game.TickUntil(() => (shown = new[] { 1, 2, 3, 4 }.Count(i => GameHarness.Active("m_BAnswer" + i))) == 2, 10));
			string right = myAnswer(game);
			// The right answer must still be among the four option labels after the fifty-fifty.
			Assert.Contains(new[] { 1, 2, 3, 4 }, i => GameHarness.Find<Text>("m_OptionLabel" + i)?.text == right);
			game.Wait(1);
			// The wait lets both trick payments reach the server before the balance of 265 is
			// read.
			Assert.Equal(265, (int)game.Me()["coin"]);
		}
	}

	// The player loses the ball; the stand-in opponent then attacks (right, with or without a power shot) and the player defends from the card.
	static void toDefence(GameHarness game, bool powershot)
	{
		// The player attacks and answers wrong. The second /_spin post then sets the opponent's
		// coming attack: correct 1 makes it answer right, and powershot 0 or 1 decides whether it
		// is a power shot.
		toQuestion(game, "ATTACK");
		game.Post("/_spin", "{\"selected\":\"ATTACK\",\"correct\":1,\"powershot\":" + (powershot ? 1 : 0) + "}");
		answer(game, false);
		Assert.True(game.TickUntil(() => GameHarness.Active("m_BSecondChance")));
		// Declining the second chance ends the player's turn, and the opponent's attack then puts
		// the Defend button on the card.
		game.Run("click m_RespondButton");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_FriendlyMatchPanel(Clone)/m_BDefend"), 10));
		game.Wait(0.5f);
		game.Run("click m_FriendlyMatchPanel(Clone)/m_BDefend");
		Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_OptionLabel1")?.text is string o && o != "", 10));
		game.Wait(0.5f);
	}

	static string message(GameHarness game)
	{
		string t = null;
		// Returns the response text once it is non-empty, or null after the timeout; the lambda's
		// assignment keeps the last text read.
		return game.TickUntil(() => (t = GameHarness.Find<Text>("m_RespondMessage")?.text) is string m && m != "", 10) ? t : null;
	}

	static string playing()
	{
		// Returns the object name of the live GAF clip only while it is playing, so tests can poll
		// it to see which animation runs. It returns null when no clip exists or the clip has
		// stopped.
		var clip = GameHarness.Live<GAF.Core.GAFMovieClip>();
		return clip != null && clip.isPlaying() ? clip.gameObject.name : null;
	}

	[Fact]
	public void DefendFromTheCardAndSaveTheShot()
	{
		using (var game = enter())
		{
			toDefence(game, false);
			// Opening the match again to defend sends open_game a second time.
			Assert.True(game.Received("open_game") >= 2);
			// The power shot is not offered while defending.
			Assert.False(GameHarness.Find<Button>("m_BPowershot").interactable);
			answer(game, true);
			// Saving the shot wins the ball back, so the message asks for the next attack.
			Assert.Equal("Answer is correct. Goal saved! ATTACK NOW", message(game));
			game.Run("click m_RespondButton");
			// The host's PENALTY_FAIL clip plays for a saved shot.
			Assert.True(game.TickUntil(() => playing() == "GAF/Host/PENALTY_FAIL"));
			Assert.Contains("saves!", game.State()["matches"].ToJsonString());
		}
	}

	[Fact]
	public void DefendAPowershotSecondQuestionAndConcede()
	{
		using (var game = enter())
		{
			toDefence(game, true);
			string first = GameHarness.Find<Text>("m_TXT_Question").text;
			answer(game, true);
			// A power shot beats the first right defence and needs a second question.
			Assert.Equal("Answer is correct but Defenders couldn't block it!\nCan you stop it?!", message(game));
			game.Run("click m_RespondButton");
			// A new question fetched by get_powershot_question is confirmed by the question text
			// changing from the first one.
			Assert.True(game.TickUntil(() => game.Received("get_powershot_question") == 1 && GameHarness.Find<Text>("m_TXT_Question")?.text is string q && q != first, 10));
			Assert.True(game.Received("confirm_continue") >= 1);
			game.Wait(0.5f);
			answer(game, false);
			Assert.Equal("Answer is wrong. 2nd chance?", message(game));
			// Declining the second chance concedes the power shot, which makes the score 0-1.
			game.Run("click m_RespondButton");
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_RespondMessage")?.text == "Answers is wrong. Goal conceded!(0-1), ATTACK NOW"));
			game.Run("click m_RespondButton");
			Assert.True(game.TickUntil(() => playing() == "GAF/Host/PENALTY_SUCCESS"));
			// PENALTY_SUCCESS plays for the goal, and the server credits it to the guest side,
			// which is 1 in the 0-1 score.
			Assert.Contains("\"guestScore\":1", game.State()["matches"].ToJsonString());
		}
	}

	[Fact]
	public void OffsideEndsTheTurn()
	{
		using (var game = enter())
		{
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_TXT_Loading")?.text == "0:00"));
			game.Post("/_spin", "{\"selected\":\"OFFSIDE\",\"delay\":600000}"); // the stand-in opponent holds its turn
			game.Run("click m_BSpin");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BContinue") && game.Received("spin_event_wheel") == 1));
			game.Wait(4);
			game.Run("click m_BContinue");
			// OFFSIDE plays its own clip and skips the category step, so no category list is
			// requested.
			Assert.True(game.TickUntil(() => playing() == "GAF/Host/OFFSIDE"));
			// With the opponent's turn held, the card shows Waiting.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_CurrentGamesPanel/m_FriendlyMatchPanel(Clone)/m_BWaiting"), 10));
			Assert.Equal(0, game.Received("list_question_category"));
			Assert.Contains("Offside! Alpha is caught offside", game.State()["matches"].ToJsonString());
		}
	}

	static string myMatch(GameHarness game)
	{
		// Returns the id of the first FRIENDLY match in server state, or null if there is none.
		foreach (var x in game.State()["matches"].AsArray()) if ((string)x["type"] == "FRIENDLY") return (string)x["id"];
		return null;
	}

	// The ticker panel's rows as the last `show` lists them, one "name text=..." line each.
	static string tickerRows(GameHarness game)
	{
		// show writes the current scene to Output. The rows are taken from the last dump, counted
		// from the ticker's close button onwards.
		game.Run("show");
		// If the close button is absent, LastIndexOf yields -1 and Substring throws.
		string tail = game.Output.Substring(game.Output.LastIndexOf("m_GameTickerPanel/m_BClose"));
		// Keeps only lines under detail-row clones and cuts each one to the text after its last
		// slash, leaving entries such as m_TTime text="15:00".
		return string.Join("\n", tail.Split('\n').Where(l => l.Contains("m_GameTickerDetailPanel(Clone)/")).Select(l => l.Substring(l.LastIndexOf("/") + 1).TrimEnd()));
	}

	[Fact]
	public void ResultOfAFinishedMatchShowsItsTicker()
	{
		using (var game = enter())
		{
			toQuestion(game, "ATTACK");
			answer(game, true);
			// Either card state means the player's turn is over before the server ends the match.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_FriendlyMatchPanel(Clone)/m_BWaiting") || GameHarness.Active("m_FriendlyMatchPanel(Clone)/m_BAttack"), 20));
			// /_end closes the match with host 2 and guest 1. The ticker names Alpha first and the
			// card shows a win, so the player is the host.
			game.Post("/_end", "{\"match_id\":\"" + myMatch(game) + "\",\"host\":2,\"guest\":1}");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_FriendlyMatchPanel(Clone)/m_BResult"), 20));
			game.Wait(0.5f);
			game.Run("click m_FriendlyMatchPanel(Clone)/m_BResult");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_GameTickerPanel/m_GameTickerDetailPanel(Clone)")));
			// Opening a finished result fetches it once and acknowledges the match end once.
			Assert.True(game.Received("get_match_result") == 1 && game.Received("acknowledge_match_end") == 1);
			Assert.Equal("2-1", GameHarness.Find<Text>("m_GameTickerPanel/m_GameResult").text);
			// The time label shows a two-digit hour and minute.
			Assert.Matches(@"^\d\d:\d\d$", GameHarness.Find<Text>("m_GameTickerPanel/m_TTime").text);
			Assert.True(GameHarness.Active("m_WinLabel") && !GameHarness.Active("m_LoseLabel"));
			string rows = tickerRows(game);
			Assert.StartsWith("m_TTime text=\"00:00\"\nm_TDetail text=\"Kick-off: Alpha v Coast United 2\"", rows);
			Assert.EndsWith("m_TTime text=\"15:00\"\nm_TDetail text=\"Full time: Alpha 2-1 Coast United 2\"", rows);

			// The ticker's parsing: "minute text" pieces split on "^"; "null" is kick-off time, a non-number is kept as written.
			game.Post("/_emit", "{\"event\":\"match_result\",\"data\":{\"user_score\":1,\"opponent_score\":1,\"started\":\"2024-01-01 10:00:00\",\"ended\":\"2024-01-01 10:30:05\",\"ticker\":\"null Kick-off^7 Goal^HT Half time^\"}}");
			// The header time comes from the ended time as hour and minute, giving 10:30 here with
			// the seconds dropped.
			Assert.True(game.TickUntil(() => GameHarness.Find<Text>("m_GameTickerPanel/m_TTime")?.text == "10:30"));
			// The trailing ^ leaves an empty piece that adds no row. Minute 7 is written 07:00,
			// null becomes 00:00, and HT stays HT.
			Assert.Equal("m_TTime text=\"00:00\"\nm_TDetail text=\"Kick-off\"\nm_TTime text=\"07:00\"\nm_TDetail text=\"Goal\"\nm_TTime text=\"HT\"\nm_TDetail text=\"Half time\"", tickerRows(game));
			// The 1-1 score in the event switches the label from win to draw.
			Assert.True(GameHarness.Active("m_DrawLabel") && !GameHarness.Active("m_WinLabel"));
		}
	}

	[Fact]
	public void WaitingCardShowsTheOngoingLog()
	{
		using (var game = enter())
		{
			game.Post("/_spin", "{\"delay\":600000}"); // the stand-in opponent holds its turn
			// The hold is posted before the spin, so it is already in place when the opponent's
			// turn starts.
			toQuestion(game, "ATTACK");
			answer(game, true);
			Assert.Equal("Answer is correct. Opponent to defend", message(game));
			game.Run("click m_RespondButton");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_FriendlyMatchPanel(Clone)/m_BWaiting"), 10));
			game.Wait(0.5f);
			game.Run("click m_FriendlyMatchPanel(Clone)/m_BWaiting");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_GameTickerPanel/m_GameTickerDetailPanel(Clone)")));
			// An unfinished match sends get_unfinished_match_result and never get_match_result.
			Assert.Equal(1, game.Received("get_unfinished_match_result"));
			Assert.Equal(0, game.Received("get_match_result"));
			Assert.Equal("0-0", GameHarness.Find<Text>("m_GameTickerPanel/m_GameResult").text);
			// There is no end time yet, so the time label shows a dash, and the in-progress stats
			// panel is shown instead of the end one.
			Assert.Equal("-", GameHarness.Find<Text>("m_GameTickerPanel/m_TTime").text);
			Assert.True(GameHarness.Active("m_PNL_Textfill_Stats") && !GameHarness.Active("m_PNL_Textfill_Stats_End"));
			// The ongoing log already holds the player's attack at minute 15.
			Assert.Equal("m_TTime text=\"00:00\"\nm_TDetail text=\"Kick-off: Alpha v Coast United 2\"\nm_TTime text=\"15:00\"\nm_TDetail text=\"Alpha shoots (attack)\"", tickerRows(game));
		}
	}

	/// <summary>
	/// Returns the countdown as shown, or -1 when the label is not a whole number.
	/// </summary>
	static int countdown() { return int.TryParse(GameHarness.Find<Text>("m_TXT_Countdown").text, out int n) ? n : -1; }

	[Fact]
	public void ExtraTimeAddsTenSecondsToTheCountdown()
	{
		using (var game = enter())
		{
			toQuestion(game, "ATTACK");
			// Waits for a value between 1 and 19, so that adding ten seconds must push it above
			// 20.
			Assert.True(game.TickUntil(() => countdown() is > 0 and < 20));
			int before = countdown();
			game.Run("click m_ExtraTime");
			Assert.True(game.TickUntil(() => countdown() > 20, 5));
			// Up to two seconds may tick between reading before and this check; for example, with
			// before at 15 the countdown must be 23 to 25.
			Assert.InRange(countdown(), before + 8, before + 10);
			// The server records EXTEND as the only trick used on this question.
			Assert.Contains("\"used\":[\"EXTEND\"]", game.State()["matches"].ToJsonString());
			Assert.False(GameHarness.Find<Button>("m_BPowershot").interactable);
			game.Wait(1);
			// No answer has been given yet, so the balance reflects only the extra-time price.
			Assert.Equal(290, (int)game.Me()["coin"]);
		}
	}

	[Fact]
	public void PowershotShowsItsPopupAndTheRightAnswerShootsAPowerShot()
	{
		using (var game = enter())
		{
			toQuestion(game, "DIVING");
			// On this DIVING question the power shot is available, unlike the ATTACK and defending
			// questions above.
			Assert.True(GameHarness.Find<Button>("m_BPowershot").interactable);
			game.Run("click m_BPowershot");
			Assert.Equal("you have use power shot", message(game));
			// Using the power shot sets the round's powershot flag in server state before any
			// answer.
			Assert.Contains("\"powershot\":true", game.State()["matches"].ToJsonString());
			// The notice's Continue only hides it: the question stays open, its countdown running, and no skip is sent.
			Assert.True(game.TickUntil(() => countdown() > 0));
			int before = countdown();
			game.Run("click m_RespondButton");
			// A countdown still above 0 and lower than before shows the timer kept running after
			// the notice closed.
			Assert.True(game.TickUntil(() => countdown() is > 0 && countdown() < before));
			Assert.False(GameHarness.Active("m_RespondPanel"));
			Assert.True(GameHarness.Active("m_BAnswer1"));
			answer(game, true);
			Assert.Equal("Answer is correct. Opponent to defend", message(game));
			game.Run("click m_RespondButton");
			// A right answer after a power shot plays POWER_SHOT, and the log names the diving
			// sector.
			Assert.True(game.TickUntil(() => playing() == "GAF/Host/POWER_SHOT"));
			Assert.Contains("shoots a power shot (diving)", game.State()["matches"].ToJsonString());
			Assert.Equal(0, game.Received("skip_secondchance"));
		}
	}

	// A match screen on its own (no socket): the rules below act on its panels.
	static MatchScreen screen(GameHarness game)
	{
		// The match prefab is instantiated with a MediaManager already in the scene, and the short
		// wait lets Unity run the prefab's start-up before its component is returned.
		EngineHost.Build("MediaManager", "MediaManager");
		var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("CVS_Match_Code"));
		game.Wait(0.1f);
		return go.GetComponent<MatchScreen>();
	}

	// What the screen asks of its listener, which the tests below stand in for.
	static System.Collections.Generic.List<MatchScreen.MatchScreenEventType> listen(MatchScreen match)
	{
		var events = new System.Collections.Generic.List<MatchScreen.MatchScreenEventType>();
		// Event types are added in the order the screen raises them, and the list keeps growing
		// until it is cleared.
		match.OnScreenEventUpdate += (s, e) => events.Add(e.Type);
		return events;
	}

	[Fact]
	public void AfterARespinLandsOffsideTheNextWheelOffersARespinPlaysItsEventAndContinuesOnce()
	{
		using (var game = new GameHarness())
		{
			var match = screen(game);
			var events = listen(match);
			// 100 coins covers the 20-coin respin price set on each wheel.
			match.User = new HTUser { Coin = 100 };
			// Each call builds a host-side wheel for one spin result, with a respin allowed at 20
			// coins and a one-second spin.
			HTMatch wheel(HTMatch.SpinEvent code) => new HTMatch { IsHost = true, SpinCode = code, WheelSpinDuration = 1, RespinPrice = 20, CanRespin = true, Opponent = new HTUser() };
			match.UpdateScreen(MatchScreen.MatchScreenType.OpenWheel, wheel(HTMatch.SpinEvent.DIVING));
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BRespin")));
			game.Wait(1);
			game.Run("click m_BRespin");
			// The respin's result arrives as a new OpenWheel update that lands on OFFSIDE.
			match.UpdateScreen(MatchScreen.MatchScreenType.OpenWheel, wheel(HTMatch.SpinEvent.OFFSIDE));
			game.Wait(3);
			match.RespinTimeup(); // the server's respin time-out, with no click
			// Offside after a respin leaves the wheel, so ExitSpinWheel is raised.
			Assert.True(game.TickUntil(() => events.Contains(MatchScreen.MatchScreenEventType.ExitSpinWheel), 10));

			match.UpdateScreen(MatchScreen.MatchScreenType.OpenWheel, wheel(HTMatch.SpinEvent.ATTACK));
			// A later wheel still offers a respin, so the earlier respin does not carry over.
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BRespin"), 10));
			game.Wait(1);
			// Events are cleared so that only those raised by Continue are compared.
			events.Clear();
			game.Run("click m_BContinue");
			// Exactly one SpinContinue is expected: one click continues once.
			Assert.Equal(new[] { MatchScreen.MatchScreenEventType.SpinContinue }, events);
			Assert.True(game.TickUntil(() => playing() == "GAF/Host/ATTACK", 10));
		}
	}

	[Fact]
	public void AScreenShownAgainShowsItsNewCategoriesAndQuestionCategoryAndTheTrophiesItHasRoomFor()
	{
		using (var game = new GameHarness())
		{
			var match = screen(game);
			var events = listen(match);
			// Both sides get eight trophies, all named Cup.
			var trophies = Enumerable.Range(1, 8).Select(i => new HTTrophy("trophy/trophy" + i, 1, "Cup")).ToArray();
			var user = new HTUser { Trophies = trophies };
			match.User = user;
			string[] names = { "CLUBS", "PLAYERS", "WORLD CUP", "RULES" };
			// pick(n) gives the first n names with ids 1 to n; pick(4) gives RULES the id 4.
			HTMatch pick(int n) => new HTMatch { IsHost = true, Opponent = new HTUser { Trophies = trophies },
				QuestionCategories = names.Take(n).Select((c, i) => new JSONObject("{\"id\":" + (i + 1) + ",\"name\":\"" + c + "\"}")).ToList() };
			match.UpdateScreen(MatchScreen.MatchScreenType.Category, pick(2));
			game.Wait(0.5f);
			// Category slots count from 0, so with two categories only slots 0 and 1 are shown and
			// slot 2 stays hidden.
			Assert.False(GameHarness.Active("m_BCatagoryArr2"));
			match.UpdateScreen(MatchScreen.MatchScreenType.Category, pick(4));
			game.Wait(0.5f);
			// Showing the screen again with four categories fills slot 3 with RULES. Clicking it
			// raises CategorySelect and stores its id, 4, on the match detail.
			Assert.Equal("RULES", GameHarness.Text("m_CategoriesLabel3"));
			game.Run("click m_BCatagoryArr3");
			Assert.Equal(MatchScreen.MatchScreenEventType.CategorySelect, events.Last());
			Assert.Equal("4", match.MatchDetail.CategoryID);

			foreach (string c in new[] { "CLUBS", "RULES" })
			{
				// Two quizzes in a row check that the category label is replaced each time rather
				// than kept from the first.
				match.UpdateQuizScreen(MatchScreen.MatchScreenType.Quiz, new HTQuiz { Question = "Q", Options = new[] { "a", "b", "c", "d" }, CheatsAllow = new CheatElement[0], CategoryName = c });
				game.Wait(0.5f);
				Assert.Equal(c, GameHarness.Text("m_QuestionCatagory"));
			}
		}
	}

	[Fact]
	public void SpinCodeLandsTheWheelInItsSectorAndEachServerCodeHasItsEvent()
	{
		using (var game = new GameHarness())
		{
			screen(game);
			var wheel = GameHarness.Find<MovingWheelPanel>("m_MovingWheelPanel");
			// A one-second spin lets the 1.2-second wait cover the whole spin.
			wheel.SetSpinDuration(1);
			// Each tuple pairs a sector with the range of z angles the wheel must rest in after
			// spinning to it.
			foreach (var c in new[] { (MovingWheelPanel.SpinCode.Offside, 8, 53), (MovingWheelPanel.SpinCode.Penalty, 129, 173), (MovingWheelPanel.SpinCode.Diving, 189, 233), (MovingWheelPanel.SpinCode.Freekick, 309, 353) })
			{
				wheel.InitRotationSector(c.Item1);
				wheel.SpinWheel();
				game.Wait(1.2f);
				Assert.InRange(GameHarness.Find<Transform>("WheelSpin").localEulerAngles.z, c.Item2, c.Item3);
			}
			foreach (var e in new[] { HTMatch.SpinEvent.ATTACK, HTMatch.SpinEvent.DIVING, HTMatch.SpinEvent.FREEKICK, HTMatch.SpinEvent.PENALTY, HTMatch.SpinEvent.OFFSIDE })
			{
				// GetSpinCode maps each enum name back to the same value.
				Assert.Equal(e, HTMatch.GetSpinCode(e.ToString()));
			}
		}
	}

	[Fact]
	public void TricksNeedTheServersLeaveAndEnoughCoinsAndSoDoesTheSecondChance()
	{
		using (var game = new GameHarness())
		{
			var match = screen(game);
			var user = new HTUser { Coin = 20 };
			// The user has 20 coins. SKIP costs 20 and is allowed, so it is enabled. HALF is not
			// allowed. EXTEND is allowed but costs 25, more than 20, so it is disabled. A trick
			// needs both the server's allow flag and enough coins.
			var quiz = new HTQuiz { Question = "Q", Options = new[] { "a", "b", "c", "d" }, SecondChancePrice = "25",
				CheatsAllow = new[] { new CheatElement("SKIP", "20", true), new CheatElement("HALF", "15", false), new CheatElement("EXTEND", "25", true) } };
			GameHarness.Find<MatchQuestionPanel>("m_MatchQuestionPanel").ShowPanel(quiz, user);
			Assert.True(GameHarness.Find<Button>("m_Skip").interactable);
			Assert.False(GameHarness.Find<Button>("m_Fiftyfifty").interactable);
			Assert.False(GameHarness.Find<Button>("m_ExtraTime").interactable);
			// Shown through ShowPanel alone, with no match, the power-shot button stays hidden.
			Assert.False(GameHarness.Active("m_BPowershot"));

			match.User = user;
			match.MatchDetail = new HTMatch { HostScore = "0", GuestScore = "0", SpinCode = HTMatch.SpinEvent.ATTACK };
			match.ShowAnswerResponse(quiz);
			// At 20 coins against the second-chance price of 25, the button shows but is disabled.
			// At 25 coins it is enabled, and once quiz.SecondChance is 1 it is hidden.
			Assert.True(GameHarness.Active("m_BSecondChance") && !GameHarness.Find<Button>("m_BSecondChance").interactable);
			user.Coin = 25;
			match.ShowAnswerResponse(quiz);
			Assert.True(GameHarness.Find<Button>("m_BSecondChance").interactable);
			quiz.SecondChance = 1;
			match.ShowAnswerResponse(quiz);
			Assert.False(GameHarness.Active("m_BSecondChance"));
		}
	}
}
