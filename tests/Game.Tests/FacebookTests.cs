/*
 * Plays the Facebook flows end to end through GameHarness. Each fact signs a team in, often on two
 * devices against one server, then checks the requests the server received and what the scene
 * shows. Environment variables choose the Facebook user the client sees and which permissions it
 * declines. xUnit makes a new instance for each fact and calls Dispose after it, which clears
 * those variables so no fact inherits another's user. NewDevice and FacebookTeam are the shared
 * steps: a fresh device, and a Facebook sign-in that runs until the daily reward appears.
 */
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Facebook: sign in and link, restore on another device, the migrate prompts, challenge and invite friends, the social screen.</summary>
public class FacebookTests : IDisposable
{
	/// <summary>
	/// Two Facebook ids; when FB_USER_ID is unset, the facts expect the signed-in user to be Me.
	/// </summary>
	const string Me = "100000000000001", Friend = "100000000000002";

	public void Dispose()
	{
		// Passing null deletes the variables, so the next fact starts with the default user and no
		// declined permission.
		User(null, null);
		Environment.SetEnvironmentVariable("FB_DECLINED", null);
	}

	// The local Facebook user the stand-in signs in.
	static void User(string id, string name)
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", id);
		Environment.SetEnvironmentVariable("FB_USER_NAME", name);
	}

	// Another device against the same server: the scene rebuilt with a fresh GAME_DATA.
	static void NewDevice(GameHarness game)
	{
		game.Restart(newDevice: true);
		// Waits until the server lists no sockets, so the old device is gone before the new one
		// connects.
		Assert.True(game.TickUntil(() => game.State()["sockets"].AsArray().Count == 0));
		game.Start();
	}

	// Facebook sign-in up to the daily reward.
	static void FacebookTeam(GameHarness game, string team)
	{
		game.Run("click m_BFacebook");
		Assert.True(game.TickUntil(() => GameHarness.Active("m_TeamNamePanel")));
		game.Wait(0.5f);
		game.Run("type m_TeamNameInput " + team);
		game.Run("click m_BTeamNameSubmit");
		// Ends at the daily reward, so callers carry on from there, many by claiming it and
		// closing the banner.
		Assert.True(game.TickUntil(() => GameHarness.Active("m_DailyReward(Clone)")));
		game.Wait(0.5f);
	}

	[Fact]
	public void FacebookSignInLinksTheAccountAndSkipsTheAvatar()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			FacebookTeam(game, "Rovers");
			JsonNode link = game.LastSent("link_account");
			// With no user set, linking uses Me and the FACEBOOK source.
			Assert.Equal(Me, (string)link["oauthid"]);
			Assert.Equal("FACEBOOK", (string)link["oauthsrc"]);
			// The profile photo is set to the Facebook picture URL, and the avatar picker stays
			// closed.
			Assert.EndsWith("/fb/" + Me + "/picture.png", (string)game.LastSent("update_photo")["new_photo"]);
			Assert.Equal(1, game.Received("register"));
			Assert.False(GameHarness.Active("m_SelectAvatarScreen(Clone)"));
		}
	}

	[Fact]
	public void ASecondDeviceSigningInWithTheSameFacebookUserRestoresThePlayer()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			FacebookTeam(game, "Rovers");
			// The uuid registered on the first device, which the second device must end up using.
			string player = (string)game.LastSent("register")["uuid"];
			NewDevice(game);
			game.Run("click m_BFacebook");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_DailyReward(Clone)")));
			Assert.Equal(Me, (string)game.LastSent("restore_account")["oauthid"]);
			// Sign-in on the new device restores the account instead of registering: the reward
			// list is requested with the old uuid, and register stays at 1.
			Assert.Equal(player, (string)game.LastSent("list_reward")["uuid"]);
			Assert.Equal(1, game.Received("register"));
			// A plain restore raises no migrate confirmation.
			Assert.False(GameHarness.Active("m_PConfirmMigrate"));
		}
	}

	[Fact]
	public void ATeamThatBindsAFacebookUserOfAnotherPlayerIsAskedToTransfer()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			FacebookTeam(game, "Rovers");
			string player = (string)game.LastSent("register")["uuid"];
			NewDevice(game);
			// The new device plays as a guest, so binding Me's Facebook meets an account that
			// already belongs to another player.
			game.SignIn("Guests");
			game.CloseBanner();
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BSocial");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BBindAccount")));
			game.Wait(0.5f);
			game.Run("click m_BBindAccount");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_TPopupMessage") == "You are playing on another device. Do you want to transfer and play on this device?"));
			// Nothing is restored until the player answers the transfer prompt.
			Assert.Equal(0, game.Received("restore_account"));
			// The transfer prompt reuses the exit popup's Yes button.
			game.Run("click m_BExitAppYes");
			Assert.True(game.TickUntil(() => GameHarness.Find<Image>("m_PlayerThumbnail")?.sprite?.name?.EndsWith("/fb/" + Me + "/picture.png") == true));
			Assert.Equal(Me, (string)game.LastSent("restore_account")["oauthid"]);
			// After the transfer, this device plays as the first player.
			Assert.Equal(player, game.MyId());
		}
	}

	[Fact]
	public void APlayerChallengesAFacebookFriendWhoPlaysAndSeesTheInviteSent()
	{
		using (var game = new GameHarness())
		{
			// The first device registers the friend's team; the second signs in as Me and sees
			// that team as a challenge target.
			User(Friend, "Friend One");
			game.Start();
			FacebookTeam(game, "Rovers");
			User(Me, "Local Player");
			NewDevice(game);
			FacebookTeam(game, "Wanderers");
			game.ClaimAndSkip();
			game.CloseBanner();
			game.Run("click m_StartFriendlyMatch");
			game.Run("click m_BChallenge");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_FriendDetailPanel(Clone)/m_TeamName") == "Rovers"));
			Assert.Equal("Friend One", GameHarness.Text("m_FriendDetailPanel(Clone)/m_PlayerName"));
			// Both friend ids go to the server, but only the friend with a team, Rovers, comes
			// back as a card.
			Assert.Equal(Friend + ",100000000000003", (string)game.LastSent("get_friends_details")["list"]);
			// Reopened, the list shows its one friend once.
			game.Run("click m_ChallengeWithFriendPanel/m_BBack");
			game.Run("click m_BChallenge");
			Assert.True(game.TickUntil(() => game.Received("get_friends_details") == 2));
			game.Wait(1);
			// Exactly one FriendDetailPanel sits under the list's parent, so reopening doesn't
			// stack the old entry.
			Assert.Single(GameHarness.Find<Transform>("m_FriendDetailPanel(Clone)").parent.GetComponentsInChildren<FriendDetailPanel>());
			game.Run("click m_FriendDetailPanel(Clone)");
			Assert.True(game.TickUntil(() => GameHarness.Text("m_InviteSentPanel/TTeamName") == "Rovers"));
			Assert.False(GameHarness.Active("m_FriendDetailPanel(Clone)"));
			// challenge is sent as the string 1.
			Assert.Equal("1", (string)game.LastSent("create_match")["challenge"]);
		}
	}

	[Fact]
	public void AUserWhoDeclinesTheFriendsPermissionIsLinkedAndSeesAnEmptyChallengeList()
	{
		using (var game = new GameHarness())
		{
			User("100000000000009", "Shy Player");
			// Declining user_friends still lets sign-in and linking work, but leaves the friend
			// list empty.
			Environment.SetEnvironmentVariable("FB_DECLINED", "user_friends");
			game.Start();
			FacebookTeam(game, "Rovers");
			Assert.Equal("100000000000009", (string)game.LastSent("link_account")["oauthid"]);
			game.ClaimAndSkip();
			game.CloseBanner();
			game.Run("click m_StartFriendlyMatch");
			game.Run("click m_BChallenge");
			// The loading animation must also be gone, so the empty list is a finished state, not
			// one still loading.
			Assert.True(game.TickUntil(() => game.Received("get_friends_details") == 1 && !GameHarness.Active("m_ChallengeWithFriendPanel/m_AnimLoading")));
			Assert.Equal("", (string)game.LastSent("get_friends_details")["list"]);
		}
	}

	[Fact]
	public void AGuestConnectsFacebookFromTheChallengeAndInvitesFriends()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			game.SignIn("Guests");
			game.CloseBanner();
			game.Run("click m_StartFriendlyMatch");
			game.Run("click m_BChallenge");
			// A guest has no Facebook link, so Challenge shows the connect panel instead of the
			// friend list.
			Assert.True(GameHarness.Active("m_SocialConectPanel"));
			game.Run("click m_SocialConectPanel/m_BFacebook");
			// Linking is confirmed by the logged linked_account response.
			Assert.True(game.TickUntil(() => game.Output.Contains("RESPONSE linked_account")));
			game.Run("click m_SocialConectPanel/m_BBack");
			game.Run("click m_BChallenge");
			Assert.True(game.TickUntil(() => game.Received("get_friends_details") == 1));
			game.Run("click m_BInviteFriend");
			Assert.Contains("FB: app invite https://fb.me/APP_LINK_ID", game.Output);
		}
	}

	[Fact]
	public void TheSocialScreenBindsAGuestAndLikesThePage()
	{
		using (var game = new GameHarness())
		{
			game.Start();
			game.SignIn("Guests");
			game.CloseBanner();
			game.Run("click m_BMenu");
			game.Wait(1);
			game.Run("click m_BSocial");
			Assert.True(game.TickUntil(() => GameHarness.Active("m_BLike")));
			game.Wait(0.5f);
			Assert.Equal("Guests", GameHarness.Text("m_SocialScreen(Clone)/m_PlayerName"));
			game.Run("click m_BLike");
			// Bind links the guest here; the wait ends once a second update_photo has reached the
			// server.
			game.Run("click m_BBindAccount");
			Assert.True(game.TickUntil(() => game.Received("update_photo") == 2));
			// Like opens the game's page and records one like_facebook request.
			Assert.Contains("OpenURL: https://www.facebook.com/ExampleGamePage/", game.Output);
			Assert.Equal(1, game.Received("like_facebook"));
			Assert.Equal(Me, (string)game.LastSent("link_account")["oauthid"]);
			Assert.Equal("Local Player", (string)game.LastSent("link_account")["oauthname"]);
		}
	}
}
