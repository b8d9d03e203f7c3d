/*
 * Keeps a game client's account state in step with a Socket.IO server: it sends account requests,
 * receives the matching replies and server-pushed messages, updates the shared device, user,
 * settings, leaderboard, store, reward, banner and online-player data, and then raises events for
 * the UI. Each outgoing request goes through Request, which queues the request's table row so that
 * onResponse can send the reply back to the right handler. Replies with no queued row, such as
 * pushes, are found by a table lookup instead. Startup runs InitModel, then init_device, then
 * init_user, and every later request reads the user UUID filled in by that init_user reply.
 */
using System;
using System.Collections.Generic;
using SocketIO;
using UnityEngine;

/// <summary>
/// 	Account model.
/// </summary>
public class AccountModel : HTModel, IAccountModel
{
    /// <summary>
    /// Used as the logger channel name for every REQUEST and RESPONSE debug line.
    /// </summary>
    private const string NAME = "AccountModel";

    /// <summary>
    /// Main result event. Handlers tell replies apart by the response type or screen type carried
    /// in AccountEventArgs. It starts with an empty delegate, so it can be raised with no
    /// subscribers.
    /// </summary>
    public event EventHandler<AccountEventArgs> AccountEventHandler = delegate { };
    /// <summary>
    /// Raised alongside AccountEventHandler for profile replies and carries the raw reply JSON for
    /// subscribers that need fields this model does not copy.
    /// </summary>
    public event EventHandler<AccountModelMassageEventArgs> OnMessageResponse = delegate { };
    /// <summary>
    /// Raised when a screen name is rejected during registration.
    /// </summary>
    public event EventHandler<AccountErrorEventArgs> AccountErrorEventHandler;

    /// <summary>
    /// When true, InitModel and InitDeviceRequest skip push registration and send init_device
    /// straight away, using the OS user name as the device token.
    /// </summary>
    private bool isEditor = false;

    /// <summary>
    /// Set once a banner list has arrived and cleared by each InitDeviceRequest. While it is set,
    /// ListBannerRequest raises a local event instead of asking the server again.
    /// </summary>
    private bool isBannerViewed;

    /// <summary>
    /// Holds the device id (DUID) returned by init_device, which AcknowledgeMaintenance and later
    /// init_device calls send back.
    /// </summary>
    private HTDevice htDevice;

    public HTDevice Device
    {
        get { return htDevice; }
    }

    /// <summary>
    /// The signed-in player. It is created once in the constructor and updated in place by the
    /// response handlers, so references held elsewhere see each refresh.
    /// </summary>
    private HTUser user;

    public HTUser User
    {
        get { return user; }
    }

    /// <summary>
    /// Filled from a server settings push, or by SaveSettingRequest before that request is sent.
    /// </summary>
    private DeviceSettingData deviceSetting;

    public DeviceSettingData DeviceSetting
    {
        get { return deviceSetting; }
        private set { deviceSetting = value; }
    }

    /// <summary>
    /// Created fresh by GetLeaderboardRequest and filled by getLeaderboardResponse, so the request
    /// has to come before its reply is handled.
    /// </summary>
    private Leaderboard leaderboardData;

    public Leaderboard LeaderboardData
    {
        get { return leaderboardData; }
        private set { leaderboardData = value; }
    }

    private IHTSocketModel socketModel;
    private IOneSignalModel oneSignalModel;
    /// <summary>
    /// Holds the user between the two calls of the registration flow. A non-null value means a
    /// screen-name check is pending, and RegisterRequest then sends the real register request.
    /// </summary>
    private HTUser registerUser;

    /// <summary>
    /// The last profile from LinkAccountRequest or GetFriendSocialDetailRequest. Linking, restoring
    /// and friend lookups read it.
    /// </summary>
    private FacebookProfile fbProfile;

    /// <summary>
    /// Replaced as a whole array by each friends_details reply.
    /// </summary>
    private HTUser[] fbFriends;

    public HTUser[] FbFriends
    {
        get { return fbFriends; }
    }

    /// <summary>
    /// UUIDs of players the server reports as online, with no duplicates. updatePlayerOnline copies
    /// membership in this list onto opponents' OnlineStatus.
    /// </summary>
    public List<string> OnlineUsersUUID { get; private set; }

    /// <summary>
    /// Rewards waiting to be shown. Level-up, leaderboard and tournament wins are added here, with
    /// at most one LEVEL_UP entry kept at a time.
    /// </summary>
    public List<HTReward> RewardList { get; private set; }

    /// <summary>
    /// Set by the under_maintenance push. The setter is public, so other code can clear it.
    /// </summary>
    public bool IsUndermaintenance { get; set; }

    public string MaintenanceMessage { get; private set; }

    /// <summary>
    /// Stored in LocalStorage as "1" or "0", so the flag survives restarts. Any other stored value,
    /// including none, reads as false.
    /// </summary>
    public bool IsTutorialViewed {
        get { return LocalStorage.GetData(LocalStorage.ViewedTutorial) == "1"; }
        private set { LocalStorage.SetData(LocalStorage.ViewedTutorial, value ? "1" : "0"); }
    }

    public HTBanner[] BannerList { get; private set; }

    /// <summary>
    /// Built by storeItemsResponse, with store items grouped by type. Any item whose package has
    /// more than one component is grouped under BUNDLE.
    /// </summary>
    public Dictionary<HTStore.StoreType, List<HTStore>> StoreDict { get; private set; }

    /// <summary>
    /// Builds the model without a push-notification model. With no push model, InitModel sends
    /// nothing, while InitDeviceRequest falls back to the OS user name as the device token.
    /// </summary>
    public AccountModel(IHTSocketModel _socketModel)
        : this(_socketModel, null)
    {
    }

    #region init model

    /// <summary>
    /// Copies the socket from the socket model, then builds the table of request rows. Each row
    /// holds a duplicate flag, a request type, a response type and a handler. A row with request
    /// type none describes a message the server sends unasked.
    /// </summary>
    public AccountModel(IHTSocketModel _socketModel, IOneSignalModel oneSignalModel)
    {
        socketModel = _socketModel;
        socket = socketModel.Socket;
        this.oneSignalModel = oneSignalModel;

        OnlineUsersUUID = new List<string>();
        RewardList = new List<HTReward>();

        requestDatas = new RequestData[]
        {
            new RequestData(false, NodeServer.AccountRequest.init_device, NodeServer.AccountResponse.init_device, initDeviceResponse),
            new RequestData(false, NodeServer.AccountRequest.init_user, NodeServer.AccountResponse.init_user, initUserResponse),
            new RequestData(false, NodeServer.AccountRequest.check_screenname, NodeServer.AccountResponse.checked_screenname, checkScreenNameResponse),
            new RequestData(false, NodeServer.AccountRequest.register, NodeServer.AccountResponse.registered, registerResponse),
            new RequestData(false, NodeServer.AccountRequest.link_account, NodeServer.AccountResponse.linked_account, linkAccountResponse),
            new RequestData(false, NodeServer.AccountRequest.restore_account, NodeServer.AccountResponse.restored_account, restoreAccountResponse),
            new RequestData(true, NodeServer.AccountRequest.none, NodeServer.AccountResponse.refresh_coin, refreshCoinResponse),
            new RequestData(true, NodeServer.AccountRequest.none, NodeServer.AccountResponse.refresh_cash, refreshCashResponse),
            new RequestData(true, NodeServer.AccountRequest.get_profile, NodeServer.AccountResponse.profile_my, getUserProfileResponse),
            new RequestData(true, NodeServer.AccountRequest.get_profile, NodeServer.AccountResponse.profile_other, getOpponentProfileResponse),
            new RequestData(false, NodeServer.AccountRequest.list_honour, NodeServer.AccountResponse.honours_list, honourListResponse),
            new RequestData(true, NodeServer.AccountRequest.none, NodeServer.AccountResponse.settings, settingsResponse),
            new RequestData(false, NodeServer.AccountRequest.get_leaderboard, NodeServer.AccountResponse.leaderboard, getLeaderboardResponse),
            new RequestData(false, NodeServer.AccountRequest.get_achievement, NodeServer.AccountResponse.achievement_list, getAchievementResponse),
            new RequestData(false, NodeServer.AccountRequest.get_friends_details, NodeServer.AccountResponse.friends_details, getFriendSocialDetailResponse),
            new RequestData(false, NodeServer.AccountRequest.update_photo, NodeServer.AccountResponse.photo_updated, updateUserPhotoResponse),
            new RequestData(true, NodeServer.AccountRequest.none, NodeServer.AccountResponse.refresh_stamina, refreshStaminaResponse),
            new RequestData(false, NodeServer.AccountRequest.get_reward, NodeServer.AccountResponse.reward, rewardResponse),
            new RequestData(false, NodeServer.AccountRequest.claim_reward, NodeServer.AccountResponse.reward_claimed, rewardClaimedResponse),
            new RequestData(false, NodeServer.AccountRequest.list_reward, NodeServer.AccountResponse.reward_list, rewardListRespose),
            new RequestData(false, NodeServer.AccountRequest.store_list, NodeServer.AccountResponse.store_items, storeItemsResponse),
            new RequestData(false, NodeServer.AccountRequest.store_buy, NodeServer.AccountResponse.item_bought, itemBoughtResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.refresh_exppoint, refreshExpPoint),
            new RequestData(true, NodeServer.AccountRequest.none, NodeServer.AccountResponse.under_maintenance, underMaintenance),
            new RequestData(false, NodeServer.AccountRequest.reset_account, NodeServer.AccountResponse.reset_account, resetAccountResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.view_tutorial, viewTutorialResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.online_status, onlineStatusResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.online_new, onlineNewResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.online_remove, onlineRemoveResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.leaderboard_won, leaderboardWonResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.tournament_won, tournamentWonResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.leaderboard_claimed, leaderboardClaimedResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.tournament_claimed, tournamentClaimedResponse),
            new RequestData(false, NodeServer.AccountRequest.list_banner, NodeServer.AccountResponse.banner_list, bannerListResponse),
            new RequestData(false, NodeServer.AccountRequest.none, NodeServer.AccountResponse.tournament_ended, tournamentEndedResponse)
        };

        // Registers onResponse for every row's response name, so all replies and pushes pass
        // through one dispatcher.
        for (int i = 0; i < requestDatas.Length; i++)
        {
            socket.On(requestDatas[i].AccountResponse.ToString(), onResponse);
        }

        requestList = new List<RequestData>();

        htDevice = new HTDevice();
        // Every setting starts enabled until the server sends its own values.
        deviceSetting = new DeviceSettingData(true, true, true, true, true);
        user = new HTUser(true);

        //Local
        if (socket.ServerStatus == NodeServer.ConnectionType.LOCAL)
        {
            htDevice.IsLocalConnection = true;
            user.IsLocalConnection = true;
        }
        //UAT
        else if (socket.ServerStatus == NodeServer.ConnectionType.BETA)
        {
            htDevice.IsUATConnection = true;
            user.IsUATConnection = true;
        }
        //Live
        else if (socket.ServerStatus == NodeServer.ConnectionType.LIVE)
        {
            htDevice.IsLiveConnection = true;
            user.IsLiveConnection = true;
        }

    }

    /// <summary>
    /// Tells the server the maintenance notice was seen, identifying the device by its DUID. The
    /// request has no table row, so it is sent without queueing.
    /// </summary>
    public void AcknowledgeMaintenance()
    {
        Dictionary<String, String> data = new Dictionary<string, string>
    {
        {"duid",htDevice.DUID}
    };
        Request(NodeServer.AccountRequest.confirm_maintenance, new JSONObject(data));

    }

    /// <summary>
    /// Runs once push registration reports REGISTER, and continues startup by sending init_device.
    /// Received messages are ignored here.
    /// </summary>
    void onOneSignalEventHandler(object sender, OneSignalEventArgs e)
    {
        switch (e.Type)
        {
            case OneSignalEventArgs.EventTypes.REGISTER:
                InitDeviceRequest();
                break;

            case OneSignalEventArgs.EventTypes.MESSAGE_RECEIVE:
                break;

        }
    }

    /// <summary>
    /// Clears only the social-login fields. The UUID, currency and other stats are kept.
    /// </summary>
    public void ResetUserData()
    {
        user.FBId = null;
        user.Name = null;
        user.SocialConnectType = HTUser.SocialType.NONE;
    }

    #endregion

    #region request
    /// <summary>
    /// Sends a request with no payload.
    /// </summary>
    public void Request(NodeServer.AccountRequest e)
    {
        Request(e, null);
    }

    /// <summary>
    /// Request the specified art and _data.
    /// </summary>
    /// <param name="art">Art.</param>
    /// <param name="_data">_data.</param>
    public void Request(NodeServer.AccountRequest art, JSONObject _data)
    {
        Request(art, _data, false);
    }

    /// <summary>
    /// Request the specified data. It can be set whether the response sent back to CallBack or not.
    /// </summary>
    /// <param name="art">Art.</param>
    /// <param name="_data">Data.</param>
    /// <param name="ignoreResponse">if set to <c>true</c> ignore response.</param>
    public void Request(NodeServer.AccountRequest art, JSONObject _data, bool ignoreResponse)
    {
        //DEBUG
        try
        {
            if (_data != null)
                UberLogger.Debug.ULogChannel(NAME, "REQUEST " + art.ToString() + ": {0}", _data.ToString());
            else
                UberLogger.Debug.ULogChannel(NAME, "REQUEST " + art.ToString());
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }

        if (!this.socketModel.IsConnected)
        {
            // The flag is set before InitDeviceRequest runs, so the init_device request it sends
            // through Request takes the connected branch instead of looping back here.
            this.socketModel.IsConnected = true;
            InitDeviceRequest();
        }
        else
        {
            int requestIndex = Array.FindIndex(requestDatas, (RequestData res) => res.AccountRequest == art);
            if (requestIndex == -1)
            {
                socket.Emit(art.ToString(), _data);
            }
            else
            {
                // Records on the row whether its reply should reach the handler. onResponse checks
                // this only for replies matched to a queued entry.
                requestDatas[requestIndex].IgnoreResponse = ignoreResponse;

                int requestDataIndex = requestList.FindIndex((RequestData res) => res.AccountRequest == art);
                // Not duplicated request, or duplicates allowed
                if (requestDataIndex == -1 || requestDatas[requestIndex].canDuplicate)
                {
                    requestList.Add(requestDatas[requestIndex]);
                    socket.Emit(art.ToString(), _data);
                }
            }
        }
    }
    #endregion

    #region  model functions

    /// <summary>
    /// Starts the startup chain. With a push model that already has a push token, init_device is
    /// sent at once. Without a token, the model waits for the REGISTER event. With no push model
    /// and isEditor false, nothing is sent.
    /// </summary>
    public void InitModel()
    {
        if (isEditor)
        {
            InitDeviceRequest();
            return;
        }

        // Have to wait to get one signal || init on one signal event response
        if (oneSignalModel != null)
        {
            if (oneSignalModel.PushToken == null)
            {
                oneSignalModel.OneSignalEventHandler += onOneSignalEventHandler;
                oneSignalModel.Register(socket.ServerStatus == NodeServer.ConnectionType.LIVE);
            }
            else
            {
                InitDeviceRequest();
            }
        }
    }

    /// <summary>
    /// Inits the device request.
    /// </summary>
    /// <param name="_resetDevice">If set to <c>true</c> reset device.</param>
    public void InitDeviceRequest(bool _resetDevice = false)
    {
        if (_resetDevice)
        {
            requestList.Clear();
            htDevice.DUID = string.Empty;

            User.PlayerUUID = string.Empty;
        }

        User.DailyRewards = null;
        isBannerViewed = false;

        // In the editor, or without a push model, the OS user name is sent as the device token,
        // because no push registration takes place.
        if (isEditor || oneSignalModel == null)
        {
            Dictionary<String, String> data = new Dictionary<string, string>
            {
                { "duid", htDevice.DUID },
                { "platform", "ANDROID" },
                { "device_token",  System.Environment.UserName }
            };

            Request(NodeServer.AccountRequest.init_device, new JSONObject(data));
        }
        else if (oneSignalModel.UserID == null)
        {
            oneSignalModel.Register(socket.ServerStatus == NodeServer.ConnectionType.LIVE);
        }
        else
        {
            Debug.Log("oneSignalModel: " + oneSignalModel.UserID);
            
            Dictionary<String, String> data = new Dictionary<string, string>
        {
                { "duid", htDevice.DUID },
                { "platform", "ANDROID" },
                { "device_token", oneSignalModel.UserID }
        };

            Request(NodeServer.AccountRequest.init_device, new JSONObject(data));

        }
    }


    /// <summary>
    /// request user init
    /// </summary>
    public void InitUserRequest()
    {
        Dictionary<String, String> data = new Dictionary<string, string>
        {
            {"uuid", User.PlayerUUID }
        };

        Request(NodeServer.AccountRequest.init_user, new JSONObject(data));
    }


    /// <summary>
    /// Register the specified _user.
    /// </summary>
    /// <param name="_user">User.</param>
    public void RegisterRequest(HTUser _user)
    {
        if (registerUser == null)
        {
            registerUser = _user;
            CheckTeamNameRequest(registerUser);
        }
        else
        {
            // The locale saved in LocalStorage takes precedence. Otherwise the system language
            // name is sent, for example "English".
            String locale = Application.systemLanguage.ToString();
            if (LocalStorage.GetData(LocalStorage.Locale) != null)
            {
                locale = LocalStorage.GetData(LocalStorage.Locale);
            }

            JSONObject data = new JSONObject(
                                  new Dictionary<string, string>
                {
                    { "uuid", _user.UUID },
                    { "screenname", _user.TeamName },
                    {  "locale", locale }
                });


            Request(NodeServer.AccountRequest.register, data);
            registerUser = null;
        }

    }

    /// <summary>
    /// Checks the name of the team.
    /// </summary>
    /// <param name="_user">User.</param>
    public void  CheckTeamNameRequest(HTUser _user)
    {

        JSONObject json = new JSONObject(
                              new Dictionary<string, string>
                              {
                                  { "uuid", _user.UUID },
                                  { "screenname", _user.TeamName },
                              }
                          );

        Request(NodeServer.AccountRequest.check_screenname, json);
    }

    /// <summary>
    /// Gets the profile request.
    /// </summary>
    /// <param name="_opponent">Opponent.</param>
    public void GetProfileRequest(HTUser _opponent)
    {
        Dictionary<String, String> data = new Dictionary<string, string>
        {
            {"user",_opponent.UUID},
            {"viewedby",user.UUID}
        };

        Request(NodeServer.AccountRequest.get_profile, new JSONObject(data));
    }

    /// <summary>
    /// Requests the list of honours.
    /// </summary>
    /// <param name="player">Player.</param>
    public void ListHonour(HTUser player)
    {
        Dictionary<String, String> data = new Dictionary<string, string>
        {
            {"user",player.UUID}
        };

        Request(NodeServer.AccountRequest.list_honour, new JSONObject(data));
    }

    /// <summary>
    /// Gets the store list request.
    /// </summary>
    public void GetStoreListRequest()
    {
        Request(NodeServer.AccountRequest.store_list);
    }

    /// <summary>
    /// Stores the buy request.
    /// </summary>
    /// <param name="ht">Ht.</param>
    public void StoreBuyRequest(HTStore ht)
    {
        JSONObject data = new JSONObject(
                              new Dictionary<string, string>
			{ 
				{ "uuid", this.User.UUID },
				{ "code", ht.Code },
                { "price", ht.Price.ToString() }
			}
                          );

        Request(NodeServer.AccountRequest.store_buy, data);
    }

    /// <summary>
    /// Gets the reward request.
    /// </summary>
    public void GetRewardRequest()
    {
        JSONObject data = new JSONObject(
                              new Dictionary<string, string>
			{ 
				{ "uuid", this.User.UUID }
			}
                          );

        Request(NodeServer.AccountRequest.list_reward, data);
    }

    /// <summary>
    /// Claims the reward request.
    /// </summary>
    public void ClaimRewardRequest()
    {
        var rewards = User.DailyRewards;
        var pos = Array.FindIndex(rewards, t => t.DailyRewardType == DailyReward.Status.active);

        JSONObject data = new JSONObject(
                              new Dictionary<string, string>
			{ 
                { "uuid", this.User.UUID },
                { "frequency", rewards[ pos ].DailyRewardFrequency },
                { "day", ( pos + 1 ).ToString( ) }
            }
                          );

        Request(NodeServer.AccountRequest.claim_reward, data);
    }

    /// <summary>
    /// Gets the leaderboard request.
    /// </summary>
    public void GetLeaderboardRequest(Leaderboard.TimeFrame timeFrame)
    {
        leaderboardData = new Leaderboard(timeFrame);
        JSONObject data = new JSONObject(
                              new Dictionary<string, string>
			{ 
				{ "uuid", User.UUID },
                { "timeframe", timeFrame.ToString() }
			}
                          );

        Request(NodeServer.AccountRequest.get_leaderboard, data);
    }

    /// <summary>
    /// Gets the achievement request.
    /// </summary>
    /// <param name="uuid">Uuid.</param>
    public void GetAchievementRequest(String uuid)
    {
        RefreshPossessionRequest();

        JSONObject data = new JSONObject(new Dictionary<string, string>
		{ 
			{ "uuid", uuid }
		});

        Request(NodeServer.AccountRequest.get_achievement, data);
    }

    public void UpdateUserPhotoRequest(HTUser _user)
    {
        UpdateUserPhotoRequest(_user, false);
    }

    /// <summary>
    /// Updates the user photo request.
    /// </summary>
    /// <param name="user">User.</param>
    public void UpdateUserPhotoRequest(HTUser user, bool ignoreResponse)
    {
        Dictionary<String, String> data = new Dictionary<string, string>
		{
			{"uuid", user.UUID},
			{"new_photo",user.ThumbnailURL}
		};

        Request(NodeServer.AccountRequest.update_photo, new JSONObject(data), ignoreResponse);
    }

    /// <summary>
    /// Saves the setting request.
    /// </summary>
    /// <param name="deviceSetting">Device setting.</param>
    public void SaveSettingRequest(DeviceSettingData deviceSetting)
    {
        Dictionary<String, String> data = new Dictionary<string, string>
		{
            {"uuid", user.UUID},
            { "music", deviceSetting.MusicEnable ? "1" : "0" },
            { "sfx", deviceSetting.SfxEnable ? "1" : "0" },
            { "notifyrequest", deviceSetting.RequestEnable ? "1" : "0" },
            { "notifytournament", deviceSetting.TournamentEnable ? "1" : "0" },
            { "notifystamina", deviceSetting.StaminaEnable ? "1" : "0" }
        };

        this.deviceSetting = deviceSetting;

        Request(NodeServer.AccountRequest.save_setting, new JSONObject(data));
    }
    #endregion

    #region link account request
    /// <summary>
    /// Links the account request.
    /// </summary>
    /// <param name="_profile">Profile.</param>
    public void LinkAccountRequest(FacebookProfile _profile)
    {
        fbProfile = _profile;

        JSONObject data;
        if (user.FBId == null)
        {
            
            data = new JSONObject(
                new Dictionary<string, string>
                    {
                        { "uuid", User.UUID },
                        { "oauthsrc", "FACEBOOK" },
                        { "oauthid", fbProfile.ID },
                        { "oauthname", fbProfile.Name }
                    });

           Request(NodeServer.AccountRequest.link_account, data);
        }
        else if (user.ThumbnailURL == null || user.ThumbnailURL != fbProfile.PictureURL)
        {
            user.ThumbnailURL = fbProfile.PictureURL;
            UpdateUserPhotoRequest(user, true);
        }
    }

    /// <summary>
    /// Restores the account request.
    /// </summary>
    /// <param name="isfb">If set to <c>true</c> isfb.</param>
    public void RestoreAccountRequest(bool isfb)
    {
        updateFBProfile();
        UpdateUserPhotoRequest(this.user, true);

        String type = isfb ? "FACEBOOK" : "GPLUS";

        Dictionary<String, String> data = new Dictionary<string, string>
				{
					{"uuid", user.UUID},
					{"oauthsrc", type},
					{"oauthid", fbProfile.ID}
				};

        user.TeamName = null;
        user.Name = null;
        socket.Emit(NodeServer.AccountRequest.restore_account.ToString(), new JSONObject(data));
    }
    #endregion

    #region Logout request

    /// <summary>
    /// Emits logout directly, with no payload and no queued reply.
    /// </summary>
    void logout()
    {
        socket.Emit(NodeServer.AccountRequest.logout.ToString());
    }
    #endregion

    #region reset account request

    /// <summary>
    /// The reply may carry a new player UUID, which resetAccountResponse stores.
    /// </summary>
    public void ResetAccountRequest()
    {
        JSONObject data = new JSONObject(new Dictionary<string, string>
		{ 
			{ "uuid", User.UUID }
		});

        Request(NodeServer.AccountRequest.reset_account, data);
    }
    #endregion


    #region view tutorial
    /// <summary>
    /// When the tutorial is already recorded as viewed, the view_tutorial event is raised locally
    /// at once. Otherwise the server is told, and viewTutorialResponse raises it. The request has
    /// no row, so it is sent unqueued and its reply is handled through the table lookup.
    /// </summary>
    public void ViewTutorialRequest()
    {
        if (IsTutorialViewed)
        {
            AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.view_tutorial, user));
        }
        else
        {
            JSONObject data = new JSONObject(new Dictionary<string, string>
		    { 
			    { "uuid", User.UUID }
		    });

            Request(NodeServer.AccountRequest.view_tutorial, data);
        }

    }

    /// <summary>
    /// Sets the flag in local storage only. The server is not told.
    /// </summary>
    public void SkipTutorial()
    {
        IsTutorialViewed = true;

    }
    #endregion

    #region  like facebook  

    /// <summary>
    /// Opens the page in the browser, then reports the like for the current user. That request has
    /// no row, so nothing is queued for a reply.
    /// </summary>
    public void LikeFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");

        JSONObject data = new JSONObject(new Dictionary<string, string>
		{ 
			{ "uuid", User.UUID }
		});

        Request(NodeServer.AccountRequest.like_facebook, data);
    }
    #endregion

    #region refresh possession
    /// <summary>
    /// Asks the server to resend the user's possessions. The request has no row of its own, so it
    /// is sent unqueued, and any coin, cash or stamina pushes it causes are handled by the table
    /// lookup.
    /// </summary>
    public void RefreshPossessionRequest()
    {
        JSONObject data = new JSONObject(new Dictionary<string, string>
		{ 
			{ "uuid", User.UUID }
		});

        Request(NodeServer.AccountRequest.refresh_possession, data);
    }

    #endregion

    #region claim reward

    /// <summary>
    /// Maps the reward type back to the leaderboard category text that leaderboardWonResponse read,
    /// for example WEEKLY_MOST_WINS becomes "WON". Any other type sends a null category.
    /// </summary>
    public void ClaimLeaderboardRequest(HTReward reward)
    {
        string category = null;

        if (reward.RewardType == HTReward.RewardTypes.WEEKLY_GOAL_SAVED)
            category = "GOALSAVED";
        else if (reward.RewardType == HTReward.RewardTypes.WEEKLY_GOAL_SCORER)
            category = "GOAL";
        else if (reward.RewardType == HTReward.RewardTypes.WEEKLY_MOST_WINS)
            category = "WON";


        JSONObject data = new JSONObject(new Dictionary<string, string>
        { 
            { "uuid", User.UUID },
            { "period", reward.LeaderboardPeriod },
            { "category", category },
            { "rank", reward.Ranking.ToString() }
        });

        Request(NodeServer.AccountRequest.claim_leaderboard, data);
    }

    /// <summary>
    /// The rank field carries the tournament category text stored by tournamentWonResponse, such as
    /// "2" or "GOLDENBOOT".
    /// </summary>
    public void ClaimTournamentRequest(HTReward reward)
    {

        JSONObject data = new JSONObject(new Dictionary<string, string>
        { 
            { "uuid", User.UUID },
            { "tournament", reward.TournamentID.ToString() },
            { "season", reward.TournamentSeasonNumber},
            { "rank", reward.TournamentCategory }
        });

        Request(NodeServer.AccountRequest.claim_tournament, data);
    }
    #endregion

    #region list banner

    /// <summary>
    /// Banners are fetched once per device session. Later calls raise win_reward_list instead, so
    /// the caller can move to the next screen without a round trip.
    /// </summary>
    public void ListBannerRequest()
    {
        if (isBannerViewed)
        {
            AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.win_reward_list));
            return;
        }

        Request(NodeServer.AccountRequest.list_banner);
    }
    #endregion 

    #region pause/resume/logout
    /// <summary>
    /// A paused app reports active "0" and a resumed app reports "1".
    /// </summary>
    public void UpdateAppStatusRequest(bool isPause)
    {
        JSONObject data = new JSONObject(new Dictionary<string, string>
        { 
            { "active", ( isPause ? "0":"1" ) }
        });

        Request(NodeServer.AccountRequest.update_app_status, data);
    }
    #endregion


    #region response
    /// <summary>
    /// Turns the event name back into the response enum. If the name is not an enum member, or a
    /// handler throws, the error is caught and only its stack trace is logged. A reply that matches
    /// a queued entry removes the first such entry and reaches its handler unless that entry asked
    /// for the reply to be ignored. A reply with no queued entry, such as a server push, goes to
    /// its table row's handler every time.
    /// </summary>
    private void onResponse(SocketIO.SocketIOEvent se)
    {
        try
        {
            NodeServer.AccountResponse rp = (NodeServer.AccountResponse)Enum.Parse(typeof(NodeServer.AccountResponse), se.name);

            //DEBUG
            UberLogger.Debug.ULogChannel(NAME, "RESPONSE " + rp.ToString() + ": {0}", se.data.ToString());

            int requestID = requestList.FindIndex((RequestData res) => res.AccountResponse == rp);

            // if it does not exist in the queue. 
            if (requestID == -1)
            {
                int responseIndex = Array.FindIndex(requestDatas, (RequestData res) => res.AccountResponse == rp);

                if (responseIndex == -1)
                    Debug.Log("Error No found in the request data: " + se.data);
                else
                    requestDatas[responseIndex].SocketIOEventHandler(se);
            }
            else
            {
                RequestData requestData = requestList[requestID];
                // The entry is removed before the handler runs, so a handler that sends the same
                // request again, as an INVALID init_user reply does, is not blocked by the
                // duplicate check.
                requestList.RemoveAt(requestID);

                if (!requestData.IgnoreResponse)
                    requestData.SocketIOEventHandler(se);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("onResponse Error: " + e.StackTrace);
        }
    }

    /// <summary>
    /// Stores the DUID the server assigned and moves startup on to init_user.
    /// </summary>
    void initDeviceResponse(SocketIO.SocketIOEvent se)
    {
        htDevice.DUID = se.data.GetField("duid").str;
        InitUserRequest();
    }

    /// <summary>
    /// Handles init_user by its status. INVALID clears the stored UUID and asks again, so the
    /// server can issue a new one. NEW, UPDATE and OK copy the whole account onto user and raise
    /// init_user. TERMINATED changes nothing.
    /// </summary>
    void initUserResponse(SocketIO.SocketIOEvent se)
    {
        string response_status = se.data.GetField("status").str;

        switch (response_status)
        {

            case "INVALID":
                User.PlayerUUID = string.Empty;
                InitUserRequest();
                break;

            case "NEW":
            case "UPDATE":
            case "OK":
                user.PlayerUUID = se.data.GetField("uuid").str;
                user.UUID = se.data.GetField("uuid").str;
                user.TeamName = se.data.GetField("name").str;

                user.ExpPoint = (int)se.data.GetField("points").n;
                user.ExpPointMax = (int)se.data.GetField("max_points").n;

                int userLevel = (int)se.data.GetField("level").n;
                // A level of 0 is treated as having no earlier level, so the first load adds no
                // level-up reward. For example, going from level 4 to 5 adds one LEVEL_UP reward
                // if none is already waiting.
                if (user.Level != 0 && user.Level < userLevel)
                {
                    if (RewardList.FindIndex((HTReward reward) => reward.RewardType == HTReward.RewardTypes.LEVEL_UP) == -1)
                    {
                        RewardList.Add(new HTReward(HTReward.RewardTypes.LEVEL_UP, HTReward.TopWeeklyRewards.NONE, -1, -1, null));
                    }
                }
                user.Level = userLevel;

                user.Cash = (int)se.data.GetField("cash").n;
                user.Coin = (int)se.data.GetField("coin").n;

                user.StaminaCurrent = (int)se.data.GetField("stamina").n;
                user.StaminaTotal = (int)se.data.GetField("max_stamina").n;

                // When stamina is unlimited, the current stamina is replaced by the fixed value 5
                // after the server value has been read.
                if (se.data.HasField("stamina_unlimited") && se.data.GetField("stamina_unlimited").n == 1)
                {
                    user.StaminaUnlimited = true;
                    user.StaminaCurrent = 5;
                }

                user.ThumbnailURL = se.data.GetField("photo").str;
                // Clearing the texture makes the UI fetch the possibly new photo URL again.
                user.ThumbnailTexture = null;

                string oauthsrc = se.data.GetField("oauthsrc").str;
                // A Facebook link also raises the facebook screen event. A missing oauth source
                // clears every social field, while an unknown source leaves them unchanged.
                if (oauthsrc != null)
                {
                    if (oauthsrc == HTUser.SocialType.FACEBOOK.ToString())
                    {
                        user.SocialConnectType = HTUser.SocialType.FACEBOOK;
                        user.FBId = se.data.GetField("oauthid").str;

                        AccountEventHandler(this, new AccountEventArgs(AccountEventArgs.ScreenTypes.facebook));
                    }
                    else if (oauthsrc == HTUser.SocialType.GPlus.ToString())
                    {
                        user.SocialConnectType = HTUser.SocialType.GPlus;
                        user.GPId = se.data.GetField("oauthid").str;
                    }
                }
                else
                {
                    user.SocialConnectType = HTUser.SocialType.NONE;
                    user.FBId = null;
                    user.GPId = null;
                    user.Name = null;
                }

                if (se.data.HasField("trophies"))
                {
                    List<JSONObject> trophies = se.data.GetField("trophies").list;
                    user.Trophies = new HTTrophy[trophies.Count];

                    for (int i = 0; i < trophies.Count; i++)
                    {
                        user.Trophies[i] = new HTTrophy();
                        user.Trophies[i].ImageURL = trophies[i].GetField("icon").str;
                        // Each trophy in this list counts as one.
                        user.Trophies[i].Amount = 1;
                    }
                }

                if (se.data.HasField("country"))
                {
                    user.CountryCode = se.data.GetField("country").str;
                }

                // The server can only turn the local flag on. A tutorial already marked as viewed
                // on this device is never reset here.
                if (!IsTutorialViewed)
                {
                    IsTutorialViewed = (int)se.data.GetField("tutorial").n == 1;
                }

                AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.init_user, user));
                break;

            case "TERMINATED":
                break;
        }
    }

    /// <summary>
    /// OK sends the real register request for the user that is waiting. TAKEN drops that user and
    /// raises an error carrying the server data. Any other status does nothing.
    /// </summary>
    void checkScreenNameResponse(SocketIO.SocketIOEvent se)
    {
        string response_status = se.data.GetField("status").str;

        switch (response_status)
        {
            case "OK":

                if (registerUser != null)
                    RegisterRequest(registerUser);

                break;

            case "TAKEN":
                registerUser = null;
                AccountErrorEventHandler(this, new AccountErrorEventArgs(NodeServer.AccountResponse.registered, se.data));
                break;
        }
    }


    /// <summary>
    /// A new registration marks the tutorial as not viewed, so a new player sees it.
    /// SCREENNAME_TAKEN is reported with no payload.
    /// </summary>
    void registerResponse(SocketIO.SocketIOEvent se)
    {
        string response_status = se.data.GetField("status").str;

        switch (response_status)
        {
            case "OK":
                this.IsTutorialViewed = false;
                AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.registered, User));
                break;

            case "SCREENNAME_TAKEN":
                AccountErrorEventHandler(this, new AccountErrorEventArgs(NodeServer.AccountResponse.registered));
                break;
        }
    }

    /// <summary>
    /// Copies the stored profile's name, id and picture onto the user and marks the account as
    /// Facebook-linked. If no profile is stored, nothing changes.
    /// </summary>
    private void updateFBProfile()
    {
        if (fbProfile != null)
        {
            user.Name = fbProfile.Name;
            user.FBId = fbProfile.ID;
            user.SocialConnectType = HTUser.SocialType.FACEBOOK;
            user.ThumbnailURL = fbProfile.PictureURL;
        }
    }

    /// <summary>
    /// OK makes the Facebook profile the user's identity and uploads its photo, with the reply
    /// handled. HAS_LINKAGE means the Facebook account already belongs to another game account, so
    /// that account is restored. OAUTH_USED raises migrate_account for the UI to resolve.
    /// </summary>
    void linkAccountResponse(SocketIO.SocketIOEvent se)
    {
        string response_status = se.data.GetField("status").str;

        switch (response_status)
        {
            case "OK":
                updateFBProfile();
                user.ThumbnailTexture = null;
                user.ThumbnailURL = fbProfile.PictureURL;
                UpdateUserPhotoRequest(user, false);
                AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.linked_account));
                break;

            case "HAS_LINKAGE":
                updateFBProfile();
                RestoreAccountRequest(true);
                break;

            case "OAUTH_USED":
                AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.migrate_account));
                break;
        }
    }

    /// <summary>
    /// Only the player UUID is taken from the reply. The rest of the account is reloaded by other
    /// requests.
    /// </summary>
    void restoreAccountResponse(SocketIO.SocketIOEvent se)
    {

         user.PlayerUUID = se.data.GetField("uuid").str;

    }

    /// <summary>
    /// Overwrites the signed-in user's profile and statistics. The authname field replaces the name
    /// only when it is present and not empty, and maxexppoint is optional.
    /// </summary>
    void getUserProfileResponse(SocketIO.SocketIOEvent se)
    {
        user.UUID = se.data.GetField("uuid").str;
        user.TeamName = se.data.GetField("name").str;
        if (se.data.HasField("authname") && !string.IsNullOrEmpty(se.data.GetField("authname").str))
        {
            user.Name = se.data.GetField("authname").str;
        }
        user.Locale = se.data.GetField("locale").str;

        user.Level = (int)se.data.GetField("level").n;
        user.ExpPoint = (int)se.data.GetField("exppoint").n;
        if (se.data.HasField("maxexppoint"))
            user.ExpPointMax = (int)se.data.GetField("maxexppoint").n;

        user.TotalMatchPlayed = (int)se.data.GetField("played").n;
        user.TotalMatchWin = (int)se.data.GetField("won").n;
        user.TotalMatchLose = (int)se.data.GetField("lost").n;
        user.TotalMatchDraw = (int)se.data.GetField("draw").n;

        user.ThumbnailURL = se.data.GetField("photo").str;
        if (se.data.HasField("lastmatch") && !se.data.GetField("lastmatch").IsNull)
        {
            // Spaces are removed and each remaining letter becomes one result. For example "W D L"
            // gives [Win, Draw, Lose]. Any other letter leaves its slot at the enum's default
            // value.
            char[] lastmatch = se.data.GetField("lastmatch").str.Replace(" ", string.Empty).ToCharArray();
            user.MatchStatics = new HTUser.MatchStatistic[lastmatch.Length];

            for (int i = 0; i < lastmatch.Length; i++)
            {
                if (lastmatch[i] == 'W')
                {
                    user.MatchStatics[i] = HTUser.MatchStatistic.Win;
                }
                else if (lastmatch[i] == 'D')
                {
                    user.MatchStatics[i] = HTUser.MatchStatistic.Draw;
                }
                else if (lastmatch[i] == 'L')
                {
                    user.MatchStatics[i] = HTUser.MatchStatistic.Lose;
                }
            }
        }
        else
        {
            user.MatchStatics = new HTUser.MatchStatistic[0];
        }

        if (se.data.HasField("trophies"))
        {
            List<JSONObject> trophies = se.data.GetField("trophies").list;
            user.Trophies = new HTTrophy[trophies.Count];
            for (int i = 0; i < trophies.Count; i++)
            {
                user.Trophies[i] = new HTTrophy(getJsonObjectString(trophies[i], "img"), getJSONObjectInt(trophies[i], "count"), null);
            }
        }

        OnMessageResponse(this, new AccountModelMassageEventArgs(NodeServer.AccountResponse.profile_my, se.data));
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.profile_my, user));
    }

    /// <summary>
    /// Builds a separate HTUser for another player, leaving the signed-in user untouched. The UUID
    /// is taken from the display field, and the raw data is also raised with the friends_details
    /// type.
    /// </summary>
    void getOpponentProfileResponse(SocketIO.SocketIOEvent se)
    {
        HTUser opponent = new HTUser(se.data.GetField("name").str);

        if (se.data.HasField("authname") && !string.IsNullOrEmpty(se.data.GetField("authname").str))
        {
            opponent.Name = se.data.GetField("authname").str;
        }
        opponent.UUID = se.data.GetField("display").str;
        opponent.Locale = se.data.GetField("locale").str;
        opponent.Level = (int)se.data.GetField("level").f;
        opponent.TotalMatchPlayed = (int)se.data.GetField("played").f;
        opponent.TotalMatchWin = (int)se.data.GetField("won").f;
        opponent.TotalMatchDraw = (int)se.data.GetField("draw").f;
        opponent.TotalMatchLose = (int)se.data.GetField("lost").f;
        opponent.ThumbnailURL = se.data.GetField("photo").str;
        // Only a string lastmatch is parsed. Null or any other JSON type gives an empty history.
        if (se.data.GetField("lastmatch").IsString)
        {
            char[] lastmatch = se.data.GetField("lastmatch").str.Replace(" ", string.Empty).ToCharArray();
            opponent.MatchStatics = new HTUser.MatchStatistic[lastmatch.Length];

            for (int i = 0; i < lastmatch.Length; i++)
            {
                if (lastmatch[i] == 'W')
                {
                    opponent.MatchStatics[i] = HTUser.MatchStatistic.Win;
                }
                else if (lastmatch[i] == 'D')
                {
                    opponent.MatchStatics[i] = HTUser.MatchStatistic.Draw;
                }
                else if (lastmatch[i] == 'L')
                {
                    opponent.MatchStatics[i] = HTUser.MatchStatistic.Lose;
                }
            }
        }
        else
        {
            opponent.MatchStatics = new HTUser.MatchStatistic[0];
        }

        if (se.data.HasField("trophies"))
        {
            List<JSONObject> trophies = se.data.GetField("trophies").list;
            opponent.Trophies = new HTTrophy[trophies.Count];
            for (int i = 0; i < trophies.Count; i++)
            {
                opponent.Trophies[i] = new HTTrophy(getJsonObjectString(trophies[i], "img"), getJSONObjectInt(trophies[i], "count"), null);
            }
        }

        OnMessageResponse(this, new AccountModelMassageEventArgs(NodeServer.AccountResponse.friends_details, se.data));
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.profile_other, opponent));
    }

    /// <summary>
    /// Builds a throwaway HTUser that only carries the honour trophies. A trophy with a count of 0
    /// uses its shadow image in place of its icon.
    /// </summary>
    void honourListResponse(SocketIO.SocketIOEvent se)
    {
        List<JSONObject> trophies = se.data.GetField("trophies").list;
        HTUser honours = new HTUser(false);
        honours.Trophies = new HTTrophy[trophies.Count];
        for (int i = 0; i < trophies.Count; i++)
        {
            honours.Trophies[i] = new HTTrophy();
            honours.Trophies[i].TrophyName = getJsonObjectString(trophies[i], "name");
            honours.Trophies[i].Amount = getJSONObjectInt(trophies[i], "count");

            if (honours.Trophies[i].Amount == 0)
            {
                honours.Trophies[i].ImageURL = trophies[i].GetField("shadow").str;
            }
            else
            {
                honours.Trophies[i].ImageURL = trophies[i].GetField("icon").str;
            }
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.honours_list, honours));
    }

    /// <summary>
    /// Gets the friend social detail request.
    /// </summary>
    public void GetFriendSocialDetailRequest()
    {
        if (fbProfile != null && fbProfile.FriendsID != null)
        {
            JSONObject data = new JSONObject(new Dictionary<string, string>
        { 
            { "channel", "FACEBOOK" },
            { "list", String.Join(",", fbProfile.FriendsID) }
        });

            Request(NodeServer.AccountRequest.get_friends_details, data);
        }
    }

    /// <summary>
    /// Gets the friend social detail request.
    /// </summary>
    /// <param name="fbProfile">FB profile.</param>
    public void GetFriendSocialDetailRequest(FacebookProfile fbProfile)
    {
        this.fbProfile = fbProfile;
        GetFriendSocialDetailRequest();
    }

    /// <summary>
    /// Replaces the friends array with one entry per listed friend. Match history comes from the
    /// lastgames field and is parsed the same way as the profile history.
    /// </summary>
    void getFriendSocialDetailResponse(SocketIO.SocketIOEvent se)
    {
       List<JSONObject> infos = se.data.GetField("list").list;
        fbFriends = new HTUser[infos.Count];

        for (int i = 0; i < infos.Count; i++)
        {
            fbFriends[i] = new HTUser(false);
            fbFriends[i].UUID = infos[i].GetField("uuid").str;
            fbFriends[i].TeamName = infos[i].GetField("name").str;
            fbFriends[i].Name = infos[i].GetField("oauthoname").str;
            fbFriends[i].Level = (int)infos[i].GetField("level").f;
            fbFriends[i].ThumbnailURL = infos[i].GetField("photo").str;

            if (infos[i].GetField("lastgames").IsString)
            {
                char[] lastmatch = infos[i].GetField("lastgames").str.Replace(" ", string.Empty).ToCharArray();
                fbFriends[i].MatchStatics = new HTUser.MatchStatistic[lastmatch.Length];

                for (int j = 0; j < lastmatch.Length; j++)
                {
                    if (lastmatch[j] == 'W')
                    {
                        fbFriends[i].MatchStatics[j] = HTUser.MatchStatistic.Win;
                    }
                    else if (lastmatch[j] == 'D')
                    {
                        fbFriends[i].MatchStatics[j] = HTUser.MatchStatistic.Draw;
                    }
                    else if (lastmatch[j] == 'L')
                    {
                        fbFriends[i].MatchStatics[j] = HTUser.MatchStatistic.Lose;
                    }
                }
            }
            else
            {
                fbFriends[i].MatchStatics = new HTUser.MatchStatistic[0];
            }
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.friends_details));
    }

    /// <summary>
    /// Copies each achievement's badge, label, reward and progress counters into an array and
    /// raises it with the event.
    /// </summary>
    void getAchievementResponse(SocketIO.SocketIOEvent se)
    {
        List<JSONObject> datas = se.data.GetField("list").list;
        HTAchievement[] achievements = new HTAchievement[datas.Count];
        for (int i = 0; i < datas.Count; i++)
        {
            achievements[i] = new HTAchievement(
                                  datas[i].GetField("badge").str,
                                  datas[i].GetField("label").str,
                                  (int)datas[i].GetField("reward").n,
                                  datas[i].GetField("rewardunit").str,
                                  (int)datas[i].GetField("totallevel").n,
                                  (int)datas[i].GetField("achievedlevel").n,
                                  (int)datas[i].GetField("nexttarget").n,
                                  (int)datas[i].GetField("achievedtarget").n);
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.achievement_list, achievements));
    }

    void updateUserPhotoResponse(SocketIO.SocketIOEvent se)
    {
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.photo_updated, User));
    }

    /// <summary>
    /// Expects the Leaderboard made by GetLeaderboardRequest. Each of the goal, won and saved
    /// sections is optional. A missing section leaves its list empty and its rank and score
    /// unchanged. A present section without userscore sets its score to -1.
    /// </summary>
    void getLeaderboardResponse(SocketIO.SocketIOEvent se)
    {
        leaderboardData.GoalScoredList = new List<LeaderboardUser>();
        leaderboardData.TotalWonList = new List<LeaderboardUser>();
        leaderboardData.GoalSavedList = new List<LeaderboardUser>();

        List<JSONObject> datas;

        JSONObject goalJSON = se.data.GetField("goal");
        if (goalJSON != null)
        {
            datas = goalJSON.GetField("top").list;
            for (int i = 0; i < datas.Count; i++)
            {
                leaderboardData.GoalScoredList.Add(new LeaderboardUser(datas[i].GetField("name").str, datas[i].GetField("photo").str, (int)datas[i].GetField("score").f));
            }

            leaderboardData.GoalScoredRank = (int)goalJSON.GetField("userrank").f;

            if (goalJSON.HasField("userscore"))
            {
                leaderboardData.GoalScoredScore = (int)goalJSON.GetField("userscore").f;
            }
            else
            {
                leaderboardData.GoalScoredScore = -1;
            }
        }

        JSONObject wonJSON = se.data.GetField("won");
        if (wonJSON != null)
        {
            datas = wonJSON.GetField("top").list;
            for (int i = 0; i < datas.Count; i++)
            {
                leaderboardData.TotalWonList.Add(new LeaderboardUser(datas[i].GetField("name").str, datas[i].GetField("photo").str, (int)datas[i].GetField("score").f));
            }

            leaderboardData.TotalWonRank = (int)wonJSON.GetField("userrank").f;

            if (wonJSON.HasField("userscore"))
            {
                leaderboardData.TotalWonScore = (int)wonJSON.GetField("userscore").f;
            }
            else
            {
                leaderboardData.TotalWonScore = -1;
            }
        }

        JSONObject savedJSON = se.data.GetField("saved");
        if (savedJSON != null)
        {
            datas = savedJSON.GetField("top").list;
            for (int i = 0; i < datas.Count; i++)
            {
                leaderboardData.GoalSavedList.Add(new LeaderboardUser(datas[i].GetField("name").str, datas[i].GetField("photo").str, (int)datas[i].GetField("score").f));
            }


            leaderboardData.GoalSavedRank = (int)savedJSON.GetField("userrank").f;

            if (savedJSON.HasField("userscore"))
            {
                leaderboardData.GoalSavedScore = (int)savedJSON.GetField("userscore").f;
            }
            else
            {
                leaderboardData.GoalSavedScore = -1;
            }
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.leaderboard));
    }

    /// <summary>
    /// A coin push replaces the balance outright and does not add to it.
    /// </summary>
    void refreshCoinResponse(SocketIO.SocketIOEvent se)
    {
        User.Coin = (int)se.data.GetField("amount").n;
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.refresh_coin, User));
    }

    void refreshCashResponse(SocketIO.SocketIOEvent se)
    {
        User.Cash = (int)se.data.GetField("amount").n;
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.refresh_cash, User));
    }

    /// <summary>
    /// Rebuilds the settings from the server's audio and notify groups. Only a value of 1 counts as
    /// enabled.
    /// </summary>
    void settingsResponse(SocketIO.SocketIOEvent se)
    {
        // settings

        bool musicEnable = se.data.GetField("audio").GetField("music").getInt() == 1;
        bool sfxEnable = se.data.GetField("audio").GetField("sfx").getInt() == 1;

        // notification settings
        bool requestEnable = se.data.GetField("notify").GetField("request").getInt() == 1;
        bool tournamentEnable = se.data.GetField("notify").GetField("tournament").getInt() == 1;
        bool staminaEnable = se.data.GetField("notify").GetField("stamina").getInt() == 1;

        deviceSetting = new DeviceSettingData(musicEnable, sfxEnable, requestEnable, tournamentEnable, staminaEnable);
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.settings));
    }

    /// <summary>
    /// Stamina is read as a float and cut to an int. When unlimited is 1, the current value is
    /// replaced by the fixed 5, as in initUserResponse.
    /// </summary>
    void refreshStaminaResponse(SocketIO.SocketIOEvent se)
    {
        User.StaminaCurrent = (int)se.data.GetField("stamina").f;

        string unlimitedFieldStr = "unlimited";
        if (se.data.HasField(unlimitedFieldStr) && se.data.GetField(unlimitedFieldStr).n == 1)
        {
            User.StaminaUnlimited = true;
            User.StaminaCurrent = 5;
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.refresh_stamina, User));
    }

    /// <summary>
    /// Fills a fixed seven-day grid. Only the slot for the reported 1-based day is active. For
    /// example day 3 makes index 2 active and the other six disabled. Every slot carries the same
    /// frequency, name, amount and day number.
    /// </summary>
    void rewardResponse(SocketIO.SocketIOEvent se)
    {
        int day = (int)se.data.GetField("day").n;

        User.DailyRewards = new DailyReward[ 7 ];

        for (int i = 0; i < User.DailyRewards.Length; i++)
        {
            if ( i == day - 1 )
            {
                User.DailyRewards[ i ] = new DailyReward(DailyReward.Status.active, se.data.GetField("frequency").str,
                                     day, se.data.GetField("name").str, se.data.GetField("amount").str);

            }
            else
            {
                User.DailyRewards[ i ] = new DailyReward(DailyReward.Status.disable, se.data.GetField("frequency").str,
                                     day, se.data.GetField("name").str, se.data.GetField("amount").str);
            }
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.reward, User));
    }

    void rewardClaimedResponse(SocketIO.SocketIOEvent se)
    {
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.reward_claimed, User));
    }

    /// <summary>
    /// Rebuilds the daily rewards from the list. canclaim wins over claimed, and the day number is
    /// the 1-based position. On the first load after InitDeviceRequest, when DailyRewards was null,
    /// a list with nothing to claim raises the dashboard screen event and skips the reward_list
    /// event.
    /// </summary>
    void rewardListRespose(SocketIO.SocketIOEvent se)
    {
        var isFirst = User.DailyRewards == null;
        var rewardEnabled = false;

        List<JSONObject> rewardList = se.data.GetField("list").list;
        User.DailyRewards = new DailyReward[ rewardList.Count ];

        for (int i = 0; i < rewardList.Count; i++)
        {
            var status = DailyReward.Status.disable;
            if (rewardList[i].GetField("canclaim").n == 1)
            {
                rewardEnabled = true;
                status = DailyReward.Status.active;
            }
            else if (rewardList[i].GetField("claimed").n == 1)
            {
                status = DailyReward.Status.claimed;
            }

            user.DailyRewards[ i ] = new DailyReward( status, se.data.GetField( "frequency" ).str,
                i + 1, rewardList[ i ].GetField( "name" ).str, rewardList[ i ].GetField( "amount" ).str );
        }

        if (rewardEnabled || !isFirst)
        {
            AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.reward_list, User));    
        }
        else
        {
            AccountEventHandler(this, new AccountEventArgs(AccountEventArgs.ScreenTypes.dashboard));
        }

        
    }

    /// <summary>
    /// Groups store items by category. For each item, only CASH, COIN and STAMINA package parts are
    /// recorded, with quantities kept as text. A package part whose unit repeats makes
    /// Dictionary.Add throw, and onResponse catches that.
    /// </summary>
    void storeItemsResponse(SocketIO.SocketIOEvent se)
    {
        StoreDict = new Dictionary<HTStore.StoreType, List<HTStore>>();

        List<JSONObject> store = se.data.GetField("list").list;
        for (int i = 0; i < store.Count; i++)
        {
            HTStore.StoreType storType = HTStore.GetStoreType(store[i].GetField("category").str);
            List<JSONObject> storeProduct = store[i].GetField("items").list;

            List<HTStore> htStoreTypeList;

            // Items are added to any list already stored for this type.
            if (StoreDict.ContainsKey(storType))
            {
                htStoreTypeList = StoreDict[storType];
            }
            else
            {
                htStoreTypeList = new List<HTStore>();
            }


            for (int j = 0; j < storeProduct.Count; j++)
            {
                HTStore htStore = new HTStore();


                htStore.Name = storeProduct[j].GetField("name").str;
                htStore.Code = storeProduct[j].GetField("code").str;

                htStore.StoreProductId = storeProduct[j].GetField("code").str;
                
                // Only a promotion value of exactly 1 marks the item as promoted.
                htStore.Promotion = storeProduct[j].GetField("promotion").n == 1;

                if (storeProduct[j].HasField("package"))
                {
                    Dictionary<HTStore.StoreType, String> dictionary = new Dictionary<HTStore.StoreType, string>();

                    List<JSONObject> components = storeProduct[j].GetField("package").list;
                    for (int l = 0; l < components.Count; l++)
                    {
                        string unit = components[l].GetField("unit").str;
                        if (unit == "CASH")
                        {
                            dictionary.Add(HTStore.StoreType.CASH, components[l].GetField("qty").str);
                        }
                        else if (unit == "COIN")
                        {
                            dictionary.Add(HTStore.StoreType.COIN, components[l].GetField("qty").str);
                        }
                        else if (unit == "STAMINA")
                        {
                            dictionary.Add(HTStore.StoreType.STAMINA, components[l].GetField("qty").str);
                        }
                    }

                    // Once an item has more than one part, storType stays BUNDLE for the rest of
                    // this category. The whole category list is then stored under BUNDLE,
                    // replacing any list already there.
                    if (components.Count > 1)
                    {
                        storType = HTStore.StoreType.BUNDLE;
                        htStore.BundleContent = dictionary;
                    }
                }

                htStoreTypeList.Add(htStore);
            }

            if (StoreDict.ContainsKey(storType))
            {
                StoreDict[storType] = htStoreTypeList;
            }
            else
            {
                StoreDict.Add(storType, htStoreTypeList);
            }
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.store_items, StoreDict));
    }

    void itemBoughtResponse(SocketIO.SocketIOEvent se)
    {
    }

    /// <summary>
    /// Raises refresh_exppoint every time. refresh_level is raised too, once, when the level rises
    /// from a known non-zero level and no LEVEL_UP reward is already waiting. For example, going
    /// from 6 to 7 adds a reward, but going from 0 to 7 does not.
    /// </summary>
    void refreshExpPoint(SocketIO.SocketIOEvent se)
    {

        User.ExpPoint = (int)se.data.GetField("exppoint").n;
        User.ExpPointMax = (int)se.data.GetField("max_points").n;

        int userLevel = (int)se.data.GetField("level").n;
        int prevUserLevel = User.Level;

        User.Level = userLevel;

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.refresh_exppoint, User));

        if (RewardList.FindIndex((HTReward reward) => reward.RewardType == HTReward.RewardTypes.LEVEL_UP) == -1 && userLevel > prevUserLevel && prevUserLevel != 0)
        {
            RewardList.Add(new HTReward(HTReward.RewardTypes.LEVEL_UP, HTReward.TopWeeklyRewards.NONE, -1, -1, null));
            AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.refresh_level, User));
        }
    }

    /// <summary>
    /// A maintenance value of 1 turns the flag on and any other value turns it off. If the field is
    /// missing, the flag keeps its value, while the message is still replaced.
    /// </summary>
    void underMaintenance(SocketIO.SocketIOEvent se)
    {
        if (se.data.HasField("maintenance"))
        {
            if (se.data.GetField("maintenance").getInt() == 1)
            {
                IsUndermaintenance = true;
            }
            else
            {
                IsUndermaintenance = false;
            }
        }

        MaintenanceMessage = se.data.GetField("message").str;

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.under_maintenance));
    }

    /// <summary>
    /// The UUID is optional. When it is present, it becomes the player UUID that the next init_user
    /// sends.
    /// </summary>
    void resetAccountResponse(SocketIO.SocketIOEvent se)
    {
        if (se.data.HasField("uuid"))
        {
            user.PlayerUUID = se.data.GetField("uuid").str;
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.reset_account));
    }

    /// <summary>
    /// Records the tutorial in local storage, so later ViewTutorialRequest calls answer without the
    /// server.
    /// </summary>
    void viewTutorialResponse(SocketIO.SocketIOEvent se)
    {
        IsTutorialViewed = true;
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.view_tutorial, user));
    }

    /// <summary>
    /// Adds the listed UUIDs to the online set without clearing it first. Players already known
    /// stay online until a remove message arrives.
    /// </summary>
    void onlineStatusResponse(SocketIO.SocketIOEvent se)
    {
        List<JSONObject> onlineStatus = se.data.GetField("list").list;

        for (int i = 0; i < onlineStatus.Count; i++)
        {
            // As in onlineNewResponse, a uuid already stored is not added again, so a list sent
            // a second time leaves one copy for onlineRemoveResponse to remove.
            if (OnlineUsersUUID.IndexOf(onlineStatus[i].str) == -1)
            {
                OnlineUsersUUID.Add(onlineStatus[i].str);
            }
        }

        updatePlayerOnline();

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.online_status));
    }

    /// <summary>
    /// Opponent flags are only recomputed when the player was not already known to be online.
    /// </summary>
    void onlineNewResponse(SocketIO.SocketIOEvent se)
    {
        string playeruuid = se.data.GetField("user").str;
        bool isUpdateOnline = OnlineUsersUUID.IndexOf(playeruuid) == -1;
        if (isUpdateOnline)
        {
            OnlineUsersUUID.Add(playeruuid);
            updatePlayerOnline();
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.online_new));
    }

    /// <summary>
    /// Removes the player if they were listed and updates the opponents. The event is raised either
    /// way.
    /// </summary>
    void onlineRemoveResponse(SocketIO.SocketIOEvent se)
    {
        string userUUID = se.data.GetField("user").str;
        int removeIndex = OnlineUsersUUID.IndexOf(userUUID);
        if (removeIndex > -1)
        {
            OnlineUsersUUID.RemoveAt(removeIndex);
            updatePlayerOnline();
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.online_remove));
    }

    /// <summary>
    /// Turns each won leaderboard into a reward. The category and reward type are mapped from their
    /// text, and unknown values stay NONE. Each one is inserted at the front, so a list [A, B] puts
    /// B ahead of A. No event is raised here.
    /// </summary>
    void leaderboardWonResponse(SocketIO.SocketIOEvent se)
    {
        List<JSONObject> leaderboardWonData = se.data.GetField("list").list;
        for (int i = 0; i < leaderboardWonData.Count; i++)
        {
            HTReward.TopWeeklyRewards topWeeklyReward = HTReward.TopWeeklyRewards.NONE;
            string rewardType = leaderboardWonData[i].GetField("rewardtype").str;

            if (rewardType == "CASH")
                topWeeklyReward = HTReward.TopWeeklyRewards.REWARD_CASH;

            else if (rewardType == "COIN")
                topWeeklyReward = HTReward.TopWeeklyRewards.REWARD_COINS;

            else if (rewardType == "STAMINA")
                topWeeklyReward = HTReward.TopWeeklyRewards.REWARD_STAMINA;

            HTReward.RewardTypes reward = HTReward.RewardTypes.NONE;
            string category = leaderboardWonData[i].GetField("category").str;

            if (category == "GOAL")
                reward = HTReward.RewardTypes.WEEKLY_GOAL_SCORER;

            else if (category == "WON")
                reward = HTReward.RewardTypes.WEEKLY_MOST_WINS;

            else if (category == "GOALSAVED")
                reward = HTReward.RewardTypes.WEEKLY_GOAL_SAVED;

            RewardList.Insert(0, new HTReward(reward, topWeeklyReward, (int)leaderboardWonData[i].GetField("rewardqty").f, (int)leaderboardWonData[i].GetField("rank").f, leaderboardWonData[i].GetField("period").str));
        }
    }

    /// <summary>
    /// Turns each tournament result into a reward with an image and a place in RewardList. Place 0
    /// is for trophies and ranks, 1 for the golden boot, and 2 for the golden glove. Any category
    /// other than those handled here has to be a number, or int.Parse throws.
    /// </summary>
    void tournamentWonResponse(SocketIO.SocketIOEvent se)
    {
        List<JSONObject> tournamentWonData = se.data.GetField("list").list;

        int insertPosition = 0;
        for (int i = 0; i < tournamentWonData.Count; i++)
        {
            HTReward htReward = new HTReward();
            htReward.RewardType = HTReward.RewardTypes.TOURNAMENT;
            htReward.TournamentID = (int)tournamentWonData[i].GetField("tournamentid").f;
            htReward.TournamentName = tournamentWonData[i].GetField("tournamentname").str;
            htReward.TournamentSeasonNumber = getJsonObjectString(tournamentWonData[i], "season");

            string category = getJsonObjectString(tournamentWonData[i], "category");
            htReward.TournamentCategory = category;

            // Only category "1" with a non-empty trophy URL uses the server image. Category "1"
            // without one falls to the rank branch, where rank 1 meets the <= 10 test.
            if (category == "1" && tournamentWonData[i].HasField("trophy") && !tournamentWonData[i].GetField("trophy").IsNull
                && tournamentWonData[i].GetField("trophy").str != String.Empty)
            {
                insertPosition = 0;
                htReward.TournamentTrophyUrl = tournamentWonData[i].GetField("trophy").str;
            }
            else if (category == "GOLDENGLOVE")
            {
                insertPosition = 2;
                htReward.TournamentTrophyUrl = "trophy/gloveunlocklabel";
            }
            else if (category == "GOLDENBOOT")
            {
                insertPosition = 1;
                htReward.TournamentTrophyUrl = "trophy/shoeunlocklabel";
            }
            else
            {
                insertPosition = 0;
                htReward.Ranking = int.Parse(category);
                if (htReward.Ranking == 2)
                {
                    htReward.TournamentTrophyUrl = "trophy/medal2";
                }
                else if (htReward.Ranking == 3)
                {
                    htReward.TournamentTrophyUrl = "trophy/medal3";
                }
                else if (htReward.Ranking <= 10)
                {
                    htReward.TournamentTrophyUrl = "trophy/4to10th_Medal";
                }
                else if (htReward.Ranking <= 50)
                {
                    htReward.TournamentTrophyUrl = "trophy/11to50th_Medal";
                }
                else
                {
                    htReward.TournamentTrophyUrl = "trophy/51to100th_Medal";
                }
            }

            HTReward.TopWeeklyRewards topWeeklyReward = HTReward.TopWeeklyRewards.NONE;
            string rewardType = tournamentWonData[i].GetField("rewardtype").str;

            if (rewardType == "CASH")
                topWeeklyReward = HTReward.TopWeeklyRewards.REWARD_CASH;

            else if (rewardType == "COIN")
                topWeeklyReward = HTReward.TopWeeklyRewards.REWARD_COINS;

            else if (rewardType == "STAMINA")
                topWeeklyReward = HTReward.TopWeeklyRewards.REWARD_STAMINA;

            htReward.TopWeeklyReward = topWeeklyReward;

            htReward.RewardPrice = getJSONObjectInt(tournamentWonData[i], "rewardqty");

            // Clamps the insert position to the list length. For example, a golden glove reward
            // into an empty list is inserted at 0.
            while (insertPosition > RewardList.Count)
            {
                insertPosition--;
            }
            RewardList.Insert(insertPosition, htReward);
        }

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.tournament_won));
    }

    void leaderboardClaimedResponse(SocketIO.SocketIOEvent se)
    {

    }

    void tournamentClaimedResponse(SocketIO.SocketIOEvent se)
    {

    }

    /// <summary>
    /// Replaces the banner list. The category text is matched case-insensitively, and unknown
    /// categories stay NONE. Only tournament banners also keep the link as a tournament link. The
    /// numeric id is stored as text.
    /// </summary>
    void bannerListResponse(SocketIO.SocketIOEvent se)
    {
        List<JSONObject> banners = se.data.GetField("list").list;
        BannerList = new HTBanner[banners.Count];

        for (int i = 0; i < banners.Count; i++)
        {
            HTBanner.BannerCategories category = HTBanner.BannerCategories.NONE;
            string tournamentLink = null;
            string newCategory = banners[i].GetField("category").str;

            if (newCategory.ToUpper() == "STATIC")
            {
                category = HTBanner.BannerCategories.STATIC;
            }
            else if (newCategory.ToUpper() == "EXTERNAL")
            {
                category = HTBanner.BannerCategories.EXTERNAL;
            }
            else if (newCategory.ToUpper() == "STORE")
            {
                category = HTBanner.BannerCategories.STORE;
            }
            else if (newCategory.ToUpper() == "TOURNAMENT")
            {
                category = HTBanner.BannerCategories.TOURNAMENT;
                tournamentLink = banners[i].GetField("link").str;
            }

            BannerList[i] = new HTBanner(banners[i].GetField("id").f.ToString(), category, banners[i].GetField("visual").str, banners[i].GetField("link").str, tournamentLink);
        }

        // Marks banners as loaded, so ListBannerRequest stops fetching them until the next
        // InitDeviceRequest.
        isBannerViewed = true;

        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.banner_list));
    }

    /// <summary>
    /// Recomputes the online flag of every opponent in the user's active, pending and tournament
    /// matches from OnlineUsersUUID. Null or empty collections are skipped.
    /// </summary>
    void updatePlayerOnline()
    {
        if (User.ActiveMatches != null && User.ActiveMatches.Count > 0)
        {
            for (int i = 0; i < User.ActiveMatches.Count; i++)
            {
                User.ActiveMatches[i].Opponent.OnlineStatus = OnlineUsersUUID.IndexOf(User.ActiveMatches[i].Opponent.UUID) > -1;
            }
        }

        if (User.PendingMatches != null && User.PendingMatches.Count > 0)
        {
            for (int i = 0; i < User.PendingMatches.Count; i++)
            {
                User.PendingMatches[i].Opponent.OnlineStatus = OnlineUsersUUID.IndexOf(User.PendingMatches[i].Opponent.UUID) > -1;
            }
        }

        if (User.Tournaments != null && User.Tournaments.Length > 0)
        {
            for (int i = 0; i < User.Tournaments.Length; i++)
            {

                if (User.Tournaments[i].Matches != null && User.Tournaments[i].Matches.Length > 0)
                {
                    for (int j = 0; j < User.Tournaments[i].Matches.Length; j++)
                    {
                        User.Tournaments[i].Matches[j].Opponent.OnlineStatus = OnlineUsersUUID.IndexOf(User.Tournaments[i].Matches[j].Opponent.UUID) > -1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raises the event with the ended tournament's id taken from the push.
    /// </summary>
    void tournamentEndedResponse(SocketIO.SocketIOEvent se)
    {
        AccountEventHandler(this, new AccountEventArgs(NodeServer.AccountResponse.tournament_ended, getJSONObjectInt(se.data, "tournamentid")));
    }

    #endregion
}
