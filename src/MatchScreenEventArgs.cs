/*
 * Carries one match screen event: each constructor sets Type and at most one payload, an index, a
 * quiz or a match, and leaves the others at their defaults; no constructor sets Answer.
 */
using System;

public class MatchScreenEventArgs : EventArgs
{
    public int Index;

    public string Answer;

    public MatchScreenEventArgs(MatchScreen.MatchScreenEventType _type, int _index)
    {
        Type = _type;
        Index = _index;
    }

    public MatchScreenEventArgs(MatchScreen.MatchScreenEventType _type, HTQuiz _quiz)
    {
        Type = _type;
        Quiz = _quiz;
    }

    public MatchScreenEventArgs(MatchScreen.MatchScreenEventType _type, HTMatch _match)
    {
        Type = _type;
        FriendlyMatch = _match;
    }

    public MatchScreenEventArgs(MatchScreen.MatchScreenEventType _type)
    {
        Type = _type;
    }

    public HTMatch FriendlyMatch { get; private set; }

    public HTQuiz Quiz { get; private set; }

    public MatchScreen.MatchScreenEventType Type { get; private set; }
}
