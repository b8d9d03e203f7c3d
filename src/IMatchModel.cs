/*
 * Declares the match model. Four events report socket traffic, model changes, match lists and user
 * updates to listeners. Void request methods start match, quiz, cheat, second-chance, event-wheel
 * and tournament operations. Quiz, FriendlyMatch, NotificationList and CurrentTournament can only
 * be read, so callers learn state from them and from the events rather than from return values.
 * Request is the generic form and takes a NodeServer.MatchRequest and a JSONObject payload.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Match side of the game server: matches, questions, cheats, tournaments.
/// </summary>
public interface IMatchModel
{
	event EventHandler<MatchModelSocketEventArgs> MatchModelSocketEventHandler;
	event EventHandler<MatchModelEventArgs> MatchModelEventHandler;
	event EventHandler<ModelMatchesEventArgs> MatchesEventHandler;
	event EventHandler<UserEventArgs> UserEventHandler;

	/// <summary>
	/// Set-only, like User below: both are handed in by assignment and cannot be read back through
	/// this interface.
	/// </summary>
	IAccountModel AccountModelInstance { set; }
	HTUser User { set; }
	HTQuiz Quiz { get; }
	HTMatch FriendlyMatch { get; }
	List<NodeServer.Notification> NotificationList { get; }
	HTTournament CurrentTournament { get; }

	void CheckCurrentMatchType();
	void CountMatchRequest();
	void ConfirmContinue();
	void Request(NodeServer.MatchRequest mrt, JSONObject _data);
	void ListActiveMatchesRequest();
	void ListPendingMatchesRequest();
	void ListTournamentMatchRequest(HTTournament tournament);
	void CreateMatchRequest(HTUser _opponent);
	void ChallengeFriendRequest(HTUser opponent);
	void CreateRandomMatchRequest();
	void NudgeOpponentRequest(HTMatch match);
	void GetRematchListRequest();
	void AcceptMatchRequest(HTMatch _match);
	void OpenGameRequest(HTMatch _match);
	void GetMatchResultRequest(HTMatch _match);
	void GetUnfinishedMatchResultRequest(HTMatch _match, HTUser _opponent);
	void ListQuestionCategoryRequest(HTMatch _match);
	void SpinEventWheelRequest(HTMatch _match);
	void SpinEventWheelRedoRequest(HTMatch _match);
	void ConfirmEventWheelRequest();
	void SelectQuestionCategoryRequest(HTMatch _match);
	void AnswerQuestionRequest(HTQuiz _quiz);
	void SkipSecondChanceRequest();
	void UseCheatRequet(HTQuiz _quiz);
	void BuySecondChanceRequest(HTQuiz _quiz);
	void ListTournamentRequest();
	void GetTournamentDetailsRequest(HTTournament tournament);
	void JoinTournamentRequest(HTTournament _tournament);
	void AcknowledgeMatchEndRequest(HTMatch _match);
	void ListPastMatchesRequest(HTUser _opponent);
	void GetLeagueTableRequest(HTTournament tournament);
	void GetPowerShotQuestionRequest();
}
