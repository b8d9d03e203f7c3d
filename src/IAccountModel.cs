/*
 * Declares what callers can ask of the account model. Three events deliver results, server
 * messages and errors to listeners. Read-only properties expose the current device, user, device
 * settings, leaderboard, friends, online ids, rewards, maintenance state, tutorial flag and
 * banners. Void request methods start each account operation. Since no request returns a value,
 * callers get outcomes through the events and properties rather than from return values. Request
 * is the generic form beside the named ones and takes a NodeServer.AccountRequest and a JSONObject
 * payload.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Account side of the game server: device, user, rewards, store, leaderboard and settings.
/// </summary>
public interface IAccountModel
{
	event EventHandler<AccountEventArgs> AccountEventHandler;
	event EventHandler<AccountModelMassageEventArgs> OnMessageResponse;
	event EventHandler<AccountErrorEventArgs> AccountErrorEventHandler;

	HTDevice Device { get; }
	HTUser User { get; }
	DeviceSettingData DeviceSetting { get; }
	Leaderboard LeaderboardData { get; }
	HTUser[] FbFriends { get; }
	List<string> OnlineUsersUUID { get; }
	List<HTReward> RewardList { get; }
	bool IsUndermaintenance { get; }
	string MaintenanceMessage { get; }
	bool IsTutorialViewed { get; }
	HTBanner[] BannerList { get; }

	void InitModel();
	void ResetUserData();
	void Request(NodeServer.AccountRequest art, JSONObject _data);
	void AcknowledgeMaintenance();
	/// <summary>
	/// _resetDevice is optional and is false when left out.
	/// </summary>
	void InitDeviceRequest(bool _resetDevice = false);
	void InitUserRequest();
	void RegisterRequest(HTUser _user);
	void GetProfileRequest(HTUser _opponent);
	void ListHonour(HTUser player);
	void GetStoreListRequest();
	void StoreBuyRequest(HTStore ht);
	void GetRewardRequest();
	void ClaimRewardRequest();
	void GetLeaderboardRequest(Leaderboard.TimeFrame timeFrame);
	void GetAchievementRequest(string uuid);
	void UpdateUserPhotoRequest(HTUser _user);
	void UpdateUserPhotoRequest(HTUser user, bool ignoreResponse);
	void SaveSettingRequest(DeviceSettingData deviceSetting);
	void LinkAccountRequest(FacebookProfile _profile);
	void RestoreAccountRequest(bool isfb);
	void ResetAccountRequest();
	void ViewTutorialRequest();
	void SkipTutorial();
	void LikeFacebook();
	void RefreshPossessionRequest();
	void ClaimLeaderboardRequest(HTReward reward);
	void ClaimTournamentRequest(HTReward reward);
	void ListBannerRequest();
	void UpdateAppStatusRequest(bool isPause);
	void GetFriendSocialDetailRequest(FacebookProfile fbProfile);
}
