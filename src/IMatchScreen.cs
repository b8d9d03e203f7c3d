/*
 * Declares the match screen for its controller. One event reports actions back, while write-only
 * User and a write-only flag plus a read-write MatchDetail feed it state. Its methods switch views
 * by MatchScreen.MatchScreenType, update timers and cheats, and show answers from a quiz or a bare
 * bool.
 */
using System;
using UnityEngine;

/// <summary>
/// The match screen as its controller sees it.
/// </summary>
public interface IMatchScreen
{
	event EventHandler<MatchScreenEventArgs> OnScreenEventUpdate;

	GameObject gameObject { get; }
	HTUser User { set; }
	bool IsAttacker { set; }
	HTMatch MatchDetail { get; set; }

	void RespinTimeup();
	void RespinCountdown(int _serverTime);
	void ShowTournamentMessage(string title = null, string message = null);
	void UpdateScreen(MatchScreen.MatchScreenType _type, HTMatch _match);
	void UpdateQuizScreen(MatchScreen.MatchScreenType _type, HTQuiz _quiz);
	void UpdateCheat(MatchScreen.MatchScreenEventType _type, HTQuiz _quiz);
	void UpdateQuestionTimeAllow(HTQuiz _quiz);
	void UpdateSecondChanceTimeAllow(HTQuiz _quiz);
	void SecondChanceDisable();
	void ShowAnswerResponse(HTQuiz _quiz);
	void ShowAnswerResponse(bool _answerCorrect);
}
