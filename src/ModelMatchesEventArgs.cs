/*
 * Passes a list of matches to handlers, labelled either by a game type or by a response type; the
 * user is attached only through the three-argument constructor, and members the chosen constructor
 * does not set stay at their defaults.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Match list event arguments.
/// </summary>
public class ModelMatchesEventArgs : EventArgs
{
	public ModelMatchesEventArgs(HTMatch.GameType _type, List<HTMatch> _matches)
	{
		GameType = _type;
		Matches = _matches;
	}

	public ModelMatchesEventArgs(NodeServer.MatchResponse _type, List<HTMatch> _matches)
	{
		ResponseType = _type;
		Matches = _matches;
	}

	public ModelMatchesEventArgs(NodeServer.MatchResponse _type, List<HTMatch> _matches, HTUser _user)
	{
		ResponseType = _type;
		Matches = _matches;
		User = _user;
	}

	public HTUser User;

	public List<HTMatch> Matches{ get; private set; }

	public NodeServer.MatchResponse ResponseType{ get; private set; }

	public HTMatch.GameType GameType;
}
