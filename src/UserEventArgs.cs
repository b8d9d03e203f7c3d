using System;

/// <summary>
/// User event arguments.
/// </summary>
public class UserEventArgs : EventArgs
{
	public UserEventArgs(HTUser _user)
	{
		User = _user;
	}

	public HTUser User{ get; private set; }

	/// <summary>
	/// No constructor sets this, so it always holds the enum default.
	/// </summary>
	public HTMatch.GameType GameType{ get; private set; }
}
