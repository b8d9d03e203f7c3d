/*
 * Delivers a quiz together with the server response type that produced it; ResponseType stays a
 * writable field.
 */
using System;

/// <summary>
/// Quiz update event arguments.
/// </summary>
public class QuizUpdateEventArgs : EventArgs
{
	public QuizUpdateEventArgs(NodeServer.MatchResponse _type, HTQuiz _quiz)
	{
		ResponseType = _type;
		Quiz = _quiz;
	}

	public NodeServer.MatchResponse ResponseType;

	public HTQuiz Quiz{ get; private set; }
}
