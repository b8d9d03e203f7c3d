/*
 * Carries a match-related server response to event handlers. Every constructor sets ResponseType
 * and then fills only the payload that response needs, leaving the other members at null or zero.
 * A handler checks the response type and reads the matching member.
 */
using System;

/// <summary>
/// Match model event arguments.
/// </summary>
public class MatchModelEventArgs : EventArgs
{
	public MatchModelEventArgs(NodeServer.MatchResponse _type)
	{
		ResponseType = _type;
	}

	public MatchModelEventArgs(NodeServer.MatchResponse _type, HTMatch _match)
	{
		ResponseType = _type;
		FriendlyMatch= _match;
	}

	/// <summary>
	/// The overload is chosen by the argument's static type. A float such as 12.5f lands here in
	/// StaminaRefreshTime, while an int such as 12 picks the RespinTime constructor below.
	/// </summary>
	public MatchModelEventArgs(NodeServer.MatchResponse type, float staminaRefreshTime) 
	{
		ResponseType = type;
		StaminaRefreshTime = staminaRefreshTime;
	}

	public MatchModelEventArgs (NodeServer.MatchResponse _type, int _respinTime)
	{
		ResponseType = _type;
		RespinTime = _respinTime;
	}

	public MatchModelEventArgs(NodeServer.MatchResponse _type, HTQuiz _quiz)
	{
		ResponseType = _type;
		Quiz = _quiz;
	}

	public MatchModelEventArgs(NodeServer.MatchResponse _type, NodeServer.Notification _notification)
	{
		ResponseType = _type;
		Notification = _notification;
	}

	public MatchModelEventArgs(NodeServer.MatchResponse _type, NodeServer.Notification _notification, HTMatch _match)
	{
		ResponseType = _type;
		Notification = _notification;
		FriendlyMatch = _match;
	}

	public MatchModelEventArgs(NodeServer.MatchResponse _type, HTTournament[] _tournaments)
	{
		ResponseType = _type;
		Tournaments = _tournaments;
	}

	public MatchModelEventArgs(NodeServer.MatchResponse _type, HTTournament _tournament)
	{
		ResponseType = _type;
		Tournament = _tournament;
	}

	/// <summary>
	/// Unlike the payload properties, this is a public field, so handlers can reassign it after
	/// construction.
	/// </summary>
	public NodeServer.MatchResponse ResponseType;

	public HTMatch FriendlyMatch{ get; private set; }

	public HTQuiz Quiz{ get; private set; }

	public HTTournament[] Tournaments{ get; private set; }

	public HTTournament Tournament{ get; private set; }

	public NodeServer.Notification Notification;

	public int RespinTime;

	public float StaminaRefreshTime;
}
