/*
 * Wraps the Facebook Unity SDK. Construction starts SDK initialization, and once that succeeds the
 * app link is read and its URL kept if its query holds request_ids. Either login path stores the
 * user's ID in one shared FacebookProfile. A Graph request then fills in the name, picture URL and
 * friend IDs, and raises FacebookModelEventHandler with UPDATE_USER_DETAIL. A separate friends
 * request raises GET_FRIEND_LIST. Both events pass the same profile instance, so listeners hold a
 * reference that later requests overwrite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class FacebookModel : IFacebookModel {
	public event EventHandler<FacebookEventArgs> FacebookModelEventHandler;

	/// <summary>
	/// Requested by LoginWithReadPermissions; the publish list below is also checked against the
	/// current token before a publish login is skipped.
	/// </summary>
	private List<string> readPermissionList = new List<string> { "public_profile", "user_friends" };
	private List<string> publishPermissionList = new List<string> { "publish_actions", "user_likes" };
	
	/// <summary>
	/// Created once in the constructor and reused, so every event carries this same object.
	/// </summary>
	private FacebookProfile fbProfile;
	
	private string appLink;
	
	public FacebookModel()
	{
		fbProfile = new FacebookProfile();
		
		initFacebook();
	}
	
	// Assign it to SDK
	void initFacebook()
	{
		Facebook.Unity.FB.Init(onInitComplete, onHideUnity);
	}
	
	/// <summary>
	/// When the SDK still reports itself uninitialized, Init is called again with this same
	/// callback, so getAppLink runs only after a successful initialization.
	/// </summary>
	void onInitComplete()
	{
		if (Facebook.Unity.FB.IsInitialized)
		{
			getAppLink();
		}
		else
		{
			initFacebook();
		}
	}
	
	void onHideUnity(bool isGameShown)
	{
	}
	
	public void LoginWithReadPermissions()
	{
		// A non-null ID means a login callback already succeeded in this instance, so only the
		// profile is fetched again.
		if (fbProfile.ID != null)
		{
			getUserDetail();	//avoided repeated login
		}
		else if(Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.LogInWithReadPermissions(readPermissionList, loginAuthCallback);
		}
		else
		{
			// This path logs in from the Init completion delegate and never calls getAppLink,
			// unlike the constructor's initialization.
			Facebook.Unity.FB.Init(delegate {
				Facebook.Unity.FB.LogInWithReadPermissions(readPermissionList, loginAuthCallback);
			});
		}
	}
	
	/// <summary>
	/// Success is judged by FB.IsLoggedIn, not by the result object; the user ID comes from the
	/// current access token.
	/// </summary>
	void loginAuthCallback(Facebook.Unity.ILoginResult result)
	{
		// User Id
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Facebook.Unity.AccessToken token = Facebook.Unity.AccessToken.CurrentAccessToken;
			fbProfile.ID = token.UserId;
			
			getUserDetail();
		}
		else
		{
			Debug.Log("User cancelled login");
		}
	}
	
	public void LogInWithPublishPermissions()
	{
		// A stored ID skips the login only when the token already holds the publish permissions.
		if (fbProfile.ID != null && Facebook.Unity.FB.IsLoggedIn && publishPermissionList.TrueForAll(new List<string>(Facebook.Unity.AccessToken.CurrentAccessToken.Permissions).Contains))
		{
			getUserDetail();
		}
		else if(Facebook.Unity.FB.IsInitialized)
		{
			Facebook.Unity.FB.LogInWithPublishPermissions(publishPermissionList, loginPublishCallback);
		}
		else
		{
			Facebook.Unity.FB.Init(delegate {
				Facebook.Unity.FB.LogInWithPublishPermissions(publishPermissionList, loginPublishCallback);
			});
		}	
	}
	
	/// <summary>
	/// Behaves like the read-permission callback, so both login paths end in getUserDetail.
	/// </summary>
	void loginPublishCallback(Facebook.Unity.ILoginResult result)
	{
		// User Id
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Facebook.Unity.AccessToken token = Facebook.Unity.AccessToken.CurrentAccessToken;
			fbProfile.ID = token.UserId;
			
			getUserDetail();
		}
		else
		{
			Debug.Log("User cancelled login");
		}
	}
	
	public void InviteFriendRequest()
	{
		Facebook.Unity.FB.Mobile.AppInvite(new Uri("https://fb.me/APP_LINK_ID"), new Uri("http://203.0.113.10/img/FacebookInvitePreview.png"));
	}
	
	public void GetFriendsRequest()
	{
		Facebook.Unity.FB.API("me?fields=friends.fields(name,id)", Facebook.Unity.HttpMethod.GET, delegate(Facebook.Unity.IGraphResult result)
		{
			Dictionary<string, object> friends;
			Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "friends", out friends);

			// A failed request, a declined friends permission or a reply without friends gives an
			// empty list.
			List<object> friendsList;
			if (!Facebook.Unity.Utilities.TryGetValue(friends, "data", out friendsList))
			{
				friendsList = new List<object>();
			}

			// One slot per friend entry, in reply order; each entry is cast to a dictionary and
			// its id copied into the matching slot.
			fbProfile.FriendsID = new string[friendsList.Count];
			for (int i = 0; i < friendsList.Count; i++)
			{
				Facebook.Unity.Utilities.TryGetValue((Dictionary<string, object>)friendsList[i], "id", out fbProfile.FriendsID[i]);
			}
			
			// Replaces whatever friend IDs getUserDetail stored before raising the event.
			FacebookModelEventHandler(this, new FacebookEventArgs(FacebookEventArgs.EventTypes.GET_FRIEND_LIST, fbProfile));
		});
	}
	
	void getUserDetail()
	{
		// Asks for a 150 by 150 picture and the friends' names and IDs in one call, so a single
		// reply fills the whole profile.
		Facebook.Unity.FB.API("me?fields=id,name,picture.width(150).height(150),friends.fields(name,id)", Facebook.Unity.HttpMethod.GET, delegate(Facebook.Unity.IGraphResult result)
		{
			// Only a reply with an empty Error updates the profile and raises the event; error
			// replies raise nothing.
			if (string.IsNullOrEmpty(result.Error))
			{
				string name = string.Empty;
				Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "name", out name);
				fbProfile.Name = name;

				Dictionary<string, object> picture;
				Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "picture", out picture);
				
				Dictionary<string, object> pictureData;
				// The picture URL sits two levels down, under picture, then data, then url.
				Facebook.Unity.Utilities.TryGetValue(picture, "data", out pictureData);
				
				string pictureURL = string.Empty;
				Facebook.Unity.Utilities.TryGetValue(pictureData, "url", out pictureURL);
				fbProfile.PictureURL = pictureURL;

				Dictionary<string, object> friends;
				Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "friends", out friends);

				// A declined friends permission or a reply without friends gives an empty list.
				List<object> friendsList;
				if (!Facebook.Unity.Utilities.TryGetValue(friends, "data", out friendsList))
				{
					friendsList = new List<object>();
				}

				fbProfile.FriendsID = new string[friendsList.Count];
				for (int i = 0; i < friendsList.Count; i++)
				{
					Facebook.Unity.Utilities.TryGetValue((Dictionary<string, object>)friendsList[i], "id", out fbProfile.FriendsID[i]);
				}

				FacebookModelEventHandler(this, new FacebookEventArgs(FacebookEventArgs.EventTypes.UPDATE_USER_DETAIL, fbProfile));
			}
			else
			{
			}
		});
	}

	void getAppLink()
	{
		Facebook.Unity.FB.GetAppLink(DeepLinkCallback);
	}
	
	/// <summary>
	/// For example, a URL whose query is "?request_ids=1" gives an index of 1, so it is kept; the
	/// search is case-sensitive.
	/// </summary>
	void DeepLinkCallback(Facebook.Unity.IAppLinkResult result)
	{
		if (!String.IsNullOrEmpty(result.Url)) {
			int index = (new Uri(result.Url).Query).IndexOf("request_ids");// using case-sensitive functions

			if(index != -1){
				appLink = result.Url;
			}
		}
	}
}

public class FacebookEventArgs : System.EventArgs
{
	public enum EventTypes
	{
		NONE, LOGIN, INVITE, UPDATE_USER_DETAIL, GET_FRIEND_LIST
	}

	public FacebookEventArgs(EventTypes _type)
	{
		EventType = _type;
	}

	/// <summary>
	/// The one-argument constructor leaves Profile null, so listeners of such events get no
	/// profile.
	/// </summary>
	public FacebookEventArgs(EventTypes _type, FacebookProfile _profile)
	{
		EventType = _type;
		Profile = _profile;
	}

	public EventTypes EventType { get; private set; }

	public FacebookProfile Profile;
}

/// <summary>
/// ID stays null until a login callback succeeds, and both login methods test it.
/// </summary>
public class FacebookProfile
{
	public string Name;
	public string PictureURL;

	public string ID;
	public string[] FriendsID;
}
