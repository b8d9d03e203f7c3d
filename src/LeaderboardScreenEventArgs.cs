/*
 * Carries which leaderboard time frame, all-time or monthly, was requested.
 */
using System;

public class LeaderboardScreenEventArgs : EventArgs
{
	public enum ActionType
	{
		ALLTIME,
		MONTHLY,
	}

	public LeaderboardScreenEventArgs( ActionType action )
	{
		Action = action;
	}
	public ActionType Action{ get; private set; }
}
