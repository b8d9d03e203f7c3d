using System;

/// <summary>
/// Facebook sign-in, friends and invites.
/// </summary>
public interface IFacebookModel
{
	event EventHandler<FacebookEventArgs> FacebookModelEventHandler;

	void LoginWithReadPermissions();
	void InviteFriendRequest();
	void GetFriendsRequest();
}
