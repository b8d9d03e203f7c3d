/*
 * Connects the dashboard screen to the socket, account, match, Facebook and store models. The
 * constructor subscribes to their events and to the screen's own events, fills the screen with the
 * current user, settings and notifications, then asks for the banner list and the current match
 * type. Screen events become model requests, and model responses become screen updates or
 * navigation through ScreenControllerInstance. Queued rewards from the account model are shown one
 * at a time, gated by IsRewardAnimating. OnDestroy removes each subscription made in the
 * constructor, then destroys the screen's game object.
 */
using System;
using UnityEngine;
using static NodeServer;

public class DashboardController : IDashboardController
{
  private IHTSocketModel socketModelInstance;
  private IAccountModel accountModelInstance;
  private IMatchModel matchModelInstance;
  private IFacebookModel facebookModelInstance;
  private IPlaystoreModel playstoreModelInstance;
 
  private IDashboardScreen dashboardScreenInstance;
  /// <summary>
  /// True while a reward animation is on screen. CheckRewards starts nothing new until the screen's
  /// RewardClaimed request sets this back to false.
  /// </summary>
  private bool IsRewardAnimating;

  public DashboardController(
      IHTSocketModel socketModel,
      IFacebookModel facebookModel,
      IPlaystoreModel playstoreModel,
      IAccountModel accountModel,
      IMatchModel matchModel,
      IDashboardScreen view)
  {
    //sockect model init
    socketModelInstance = socketModel;
    socketModelInstance.HTSocketModelEventHandler += onSocketModelHandler;
    
    //Fb model init
    facebookModelInstance = facebookModel;
    facebookModelInstance.FacebookModelEventHandler += onFacebookEventHandler;
    
    //Account model init
    accountModelInstance = accountModel;
    accountModelInstance.AccountEventHandler += onAccountModelEventHandler;
       
    //Match model init
    matchModelInstance = matchModel;
    // The match model gets the account model's User before any match request is made, including
    // CheckCurrentMatchType at the end of the constructor.
    matchModelInstance.User = accountModelInstance.User;
    matchModelInstance.MatchModelSocketEventHandler += onMatchModelResponse;
    matchModelInstance.MatchModelEventHandler += onMatchModelEventHandler;
    matchModelInstance.MatchesEventHandler += onModelMatchesEventHandler;
    matchModelInstance.UserEventHandler += onUserEventHandler;
    
    //playstore init
    playstoreModelInstance = playstoreModel;
    playstoreModelInstance.PlaystoreModelEventHandler += onPlaystoreModelEventHandler;

    //view init  
    dashboardScreenInstance = view;
    // The screen is seeded from model state here, so it has data before any response event
    // arrives.
    dashboardScreenInstance.User = accountModelInstance.User;
    dashboardScreenInstance.DeviceSetting = accountModelInstance.DeviceSetting;
    dashboardScreenInstance.NotificationList = matchModelInstance.NotificationList;
    dashboardScreenInstance.DashboardPanelEventHandler += onDashboardPanelEvent;
    dashboardScreenInstance.DashboardScreenEventHandler += onDashboardScreenEventHandler;
    // Facebook events from the screen and from the Facebook model share one handler, which
    // dispatches on EventType.
    dashboardScreenInstance.FacebookEventHandler += onFacebookEventHandler;
    dashboardScreenInstance.PlaystoreScreenInstance.PlaystoreScreenEventHandler += onPlaystoreEventHandler;
    dashboardScreenInstance.LeaderboardScreenInstance.LeaderboardScreenEventHandler += onLeaderboardScreenEventHandler;
    // Achievement requests from both the player's and the opponent's profile go through
    // onAchievementHandler.
    dashboardScreenInstance.PlayerProfileScreenInstance.m_PlayerProfile.OnAchievementHandler += onAchievementHandler;
    dashboardScreenInstance.PlayerProfileScreenInstance.m_OpponentProfile.AchievementHandler += onAchievementHandler;
    dashboardScreenInstance.gameObject.SetActive(true);
    // The header shows the stored stamina right away instead of waiting for a refresh_stamina
    // response.
    dashboardScreenInstance.DashboardHeaderPanelInstance.UpdateExtraStamina(accountModelInstance.User.StaminaCurrent);

    // send banner list request
    accountModelInstance.ListBannerRequest();

    // check currect match type
    matchModelInstance.CheckCurrentMatchType();
  }

  /// <summary>
  /// Only settable from outside. It must be assigned before Start and before any handler that
  /// navigates, such as init_user, under_maintenance, reset_account, Logout, ShowTutorial or the
  /// match screen cases.
  /// </summary>
  public IScreenController ScreenControllerInstance {private get; set;}

  public IFootballKing FootballKingInstance {private get; set;}

  public IAccountModel AccountModelInstance
  {
    get 
    { 
      return accountModelInstance; 
    }
  }
  
  public IMatchModel MatchModelInstance
  {
    get 
    { 
      return matchModelInstance; 
    }
  }
  
  public IDashboardScreen DashboardScreenInstance
  {
    get 
    { 
      return dashboardScreenInstance; 
    }
  }

  /// <summary>
  /// Takes the head of RewardList only when no reward is animating, and shows the animation for its
  /// type. Leaderboard and tournament rewards also send their claim request at once. Example: with
  /// [LEVEL_UP, TOURNAMENT], the first call animates the level-up and sets the flag. Later calls do
  /// nothing until RewardClaimed clears it, and then the tournament reward is shown and claimed. An
  /// empty list does nothing.
  /// </summary>
  private void CheckRewards()
  {
    if (accountModelInstance.RewardList.Count > 0 && !IsRewardAnimating)
    {
      HTReward nextReward = accountModelInstance.RewardList[0];

      switch (nextReward.RewardType)
      {
        case HTReward.RewardTypes.LEVEL_UP:
          dashboardScreenInstance.ShowLevelUpAnimation();
          IsRewardAnimating = true;
          break;

        case HTReward.RewardTypes.WEEKLY_GOAL_SCORER:
        case HTReward.RewardTypes.WEEKLY_MOST_WINS:
        case HTReward.RewardTypes.WEEKLY_GOAL_SAVED:
          dashboardScreenInstance.ShowLeaderboardRewardAnimation (accountModelInstance.RewardList [0]);
          accountModelInstance.ClaimLeaderboardRequest(accountModelInstance.RewardList[0]);
          IsRewardAnimating = true;
          break;
        
        case HTReward.RewardTypes.TOURNAMENT:
          dashboardScreenInstance.ShowTournamentRewardAnimation (accountModelInstance.RewardList [0]);
          accountModelInstance.ClaimTournamentRequest (accountModelInstance.RewardList [0]);
          IsRewardAnimating = true;
          break;
      }

      // Runs after the switch, so the claim requests above still read element 0. A reward type
      // with no case is dropped here without animating, and the flag stays false.
      accountModelInstance.RewardList.RemoveAt(0);
    }
  }

  public void Start()
  {
    // Covers maintenance that was flagged before the dashboard started. Later changes arrive as
    // under_maintenance responses.
    if (accountModelInstance.IsUndermaintenance)
    {
      ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.
        ShowScreen (accountModelInstance.MaintenanceMessage);
    }
  }

  /// <summary>
  /// Must run before the controller is dropped. Otherwise the models would keep invoking these
  /// handlers, and they touch a screen whose game object is gone.
  /// </summary>
  public void OnDestroy()
  {
    socketModelInstance.HTSocketModelEventHandler -= onSocketModelHandler;
    facebookModelInstance.FacebookModelEventHandler -= onFacebookEventHandler;
    accountModelInstance.AccountEventHandler -= onAccountModelEventHandler;
    matchModelInstance.MatchModelSocketEventHandler -= onMatchModelResponse;
    matchModelInstance.MatchModelEventHandler -= onMatchModelEventHandler;
    matchModelInstance.MatchesEventHandler -= onModelMatchesEventHandler;
    matchModelInstance.UserEventHandler -= onUserEventHandler;
    playstoreModelInstance.PlaystoreModelEventHandler -= onPlaystoreModelEventHandler;
    dashboardScreenInstance.DashboardPanelEventHandler -= onDashboardPanelEvent;
    dashboardScreenInstance.DashboardScreenEventHandler -= onDashboardScreenEventHandler;
    dashboardScreenInstance.FacebookEventHandler -= onFacebookEventHandler;
    dashboardScreenInstance.PlaystoreScreenInstance.PlaystoreScreenEventHandler -= onPlaystoreEventHandler;
    dashboardScreenInstance.LeaderboardScreenInstance.LeaderboardScreenEventHandler -= onLeaderboardScreenEventHandler;
    dashboardScreenInstance.PlayerProfileScreenInstance.m_PlayerProfile.OnAchievementHandler -= onAchievementHandler;
    dashboardScreenInstance.PlayerProfileScreenInstance.m_OpponentProfile.AchievementHandler -= onAchievementHandler;
    // The screen is destroyed only after every handler on it has been detached.
    GameObject.Destroy(dashboardScreenInstance.gameObject);
  }

  #region SocketModel Event Handlres

  /// <summary>
  /// On a socket connect the account model is reinitialised. Other socket request types are ignored
  /// here.
  /// </summary>
  private void onSocketModelHandler(object _sender, HTSocketModelEventArgs e)
  {
    switch (e.SocketRequestType)
    {
      case HTSocketModel.HTSocketRequestType.connect:
        accountModelInstance.InitModel();
        break;
    }
  }

  #endregion

  #region Model Event Handlres

  private void onUserEventHandler(object _sender, UserEventArgs e)
  {
    dashboardScreenInstance.UpdateCounters (e.User);
  }

  /// <summary>
  /// Maps account responses to screen work. Most refresh cases replace the screen's User with the
  /// User carried by the event.
  /// </summary>
  private void onAccountModelEventHandler(object sender, AccountEventArgs e)
  {
    switch (e.ResponseType)
    {
      case AccountResponse.reward_list:
        dashboardScreenInstance.ShowDailyReward();
        dashboardScreenInstance.User = e.User;
        break;

      case AccountResponse.reward_claimed:
        dashboardScreenInstance.User = e.User;
        dashboardScreenInstance.ShowActiveMatchesPanel();
        break;
      
      case AccountResponse.friends_details:
        dashboardScreenInstance.FriendMatchScreenInstance.
          ShowChallengeWithFriendsPanel (accountModelInstance.FbFriends);
        break;
      
      case AccountResponse.profile_my:
        dashboardScreenInstance.ShowUserProfile (e.User);
        break;
      case AccountResponse.profile_other:
        dashboardScreenInstance.ShowOpponentProfile (e.User);
        break;
      
      case AccountResponse.refresh_stamina:
        dashboardScreenInstance.DashboardHeaderPanelInstance.UpdateExtraStamina (e.User.StaminaCurrent);
        dashboardScreenInstance.User = e.User;
        // The infinite-stamina display is updated only when the flag is set.
        if(e.User.StaminaUnlimited)
        {
          dashboardScreenInstance.DashboardHeaderPanelInstance.UpdateInfiniteStamina(1);
        }
        break;
      
      case AccountResponse.refresh_coin:
        // The check reads the screen's Coin before User is reassigned below, and blinks only on an
        // increase. For example, 100 shown and 150 arriving blinks, while 150 to 120 does not.
        if (dashboardScreenInstance.Coin < e.User.Coin)
        {
          dashboardScreenInstance.DashboardHeaderPanelInstance.blinkCoin();
        }
        dashboardScreenInstance.User = e.User;
        break;
      
      case AccountResponse.refresh_cash:
        // Same rule as coins: blink only when the new cash is higher than what the screen
        // currently holds.
        if (dashboardScreenInstance.Cash < e.User.Cash)
        {
          dashboardScreenInstance.DashboardHeaderPanelInstance.blinkCash();
        }
        dashboardScreenInstance.User = e.User;
        break;
      
      case AccountResponse.refresh_exppoint:
        dashboardScreenInstance.User = e.User;
        break;
      
      case AccountResponse.refresh_level:
      // Both responses only try to show the next queued reward. If one is already animating,
      // nothing happens until RewardClaimed.
      case AccountResponse.win_reward_list:
        CheckRewards ();
        break;
      
      case AccountResponse.store_items:
        // The store dictionary goes to the store model, whose init_success event then opens the
        // store in onPlaystoreModelEventHandler.
        playstoreModelInstance.InitStoreListing (e.StoreDict);
        break;
      
      case AccountResponse.settings:
        dashboardScreenInstance.DeviceSetting = accountModelInstance.DeviceSetting;
        break;
      
      case AccountResponse.leaderboard:
        dashboardScreenInstance.LeaderboardScreenInstance.User = accountModelInstance.User;
        dashboardScreenInstance.LeaderboardScreenInstance.ShowTimeFrame (accountModelInstance.LeaderboardData);
        break;

      case AccountResponse.achievement_list:
        dashboardScreenInstance.PlayerProfileScreenInstance.m_AchievementPanel.ShowContent (e.Achievements);
        break;
      
      // A fresh user rebuilds the dashboard. The old one is removed before a new one is shown.
      case AccountResponse.init_user:
        ScreenControllerInstance.RemoveDashboard();
        ScreenControllerInstance.ShowDashboard();
        break;
      
      case AccountResponse.migrate_account:
        dashboardScreenInstance.ShowMigrationPopup();
        break;

      case AccountResponse.under_maintenance:
        // The maintenance screen's flag is synced before the screen is shown or removed, so both
        // states are handled.
        ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.
          IsUnderMaintenance = accountModelInstance.IsUndermaintenance;
        if (accountModelInstance.IsUndermaintenance)
        {
          ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.
          ShowScreen (accountModelInstance.MaintenanceMessage);
        }
        else
        {
          ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.
          RemoveScreen ();
        }
        break;
      
      case AccountResponse.reset_account:
        // Follows the same steps as the Logout request: device init with true, then the landing
        // screen.
        accountModelInstance.InitDeviceRequest (true);
        ScreenControllerInstance.ShowLanding (true);
        break;
      
      case AccountResponse.photo_updated:
        dashboardScreenInstance.User = accountModelInstance.User;
        break;
      
      case AccountResponse.online_status:
      case AccountResponse.online_new:
      case AccountResponse.online_remove:
        // All three presence responses just refresh the opponent's online status.
        dashboardScreenInstance.UpdateOpponentOnlineStatus();
        break;
      
      case AccountResponse.banner_list:
        dashboardScreenInstance.ShowBanner(accountModelInstance.BannerList);
        break;
      
      case AccountResponse.honours_list:
        dashboardScreenInstance.ShowHonours(e.User.Trophies, e.User);
        break;
      
      case AccountResponse.tournament_won:
        // A tournament win uses the same one-at-a-time reward queue as level-ups.
        CheckRewards();
        break;
    }
  }

  void onPlaystoreModelEventHandler (object _sender, PlaystoreModelEventArgs e)
  {
    switch (e.ResponseType)
    {
      case PlaystoreModelEventArgs.ResponseTypes.init_success:
        // The sender must be the concrete PlaystoreModel, or the cast throws.
        dashboardScreenInstance.ShowPlayStore (((PlaystoreModel)_sender).StoreItems);
        break;
      
      case PlaystoreModelEventArgs.ResponseTypes.purchase_success:
        /* Send  buy request to server on sucessfull buy*/
        accountModelInstance.StoreBuyRequest (dashboardScreenInstance.PlaystoreScreenInstance.PurchaseItem);
        /* Show success screen on sucessfull buy*/
        dashboardScreenInstance.PlaystoreScreenInstance.ShowThankyou();
        break;
    }
  }

  /// <summary>
  /// The socket-level match_list_add only refreshes the current screen. The same response on
  /// MatchModelEventHandler also shows the invite-sent panel.
  /// </summary>
  private void onMatchModelResponse(object _sender, MatchModelSocketEventArgs e)
  {
    switch (e.ResponseType)
    {
      case MatchResponse.match_list_add:
        dashboardScreenInstance.CheckCurrentScreen();
        break;
    }
  }

  private void onMatchModelEventHandler(object _sender, MatchModelEventArgs e)
  {
    switch (e.ResponseType)
    {
      case MatchResponse.show_friendly_match:
        dashboardScreenInstance.ShowFriendlyMatchScreen();
        break;

      // Each match-flow case opens the match screen through the screen controller and tells it
      // which view to show. The braces give each case its own local variable.
      case MatchResponse.attack_now:
      {
        IMatchController matchcontrollerInstance = ScreenControllerInstance.ShowMatchScreen();
        matchcontrollerInstance.UpdateMatchScreen (MatchScreen.MatchScreenType.OpenWheel, e.FriendlyMatch);
        break;
      }

      // A spun wheel reopens the same wheel view as attack_now.
      case MatchResponse.spinned_wheel:
      {
        IMatchController matchcontrollerInstance = ScreenControllerInstance.ShowMatchScreen();
        matchcontrollerInstance.UpdateMatchScreen (MatchScreen.MatchScreenType.OpenWheel, e.FriendlyMatch);
        break;
      }

      case MatchResponse.question_categories:
      {
        IMatchController matchcontrollerInstance = ScreenControllerInstance.ShowMatchScreen();
        matchcontrollerInstance.UpdateMatchScreen (MatchScreen.MatchScreenType.Category, e.FriendlyMatch);
        break;
      }

      case MatchResponse.show_question:
      {
        IMatchController matchcontrollerInstance = ScreenControllerInstance.ShowMatchScreen();
        // The question view gets e.Quiz. The other match views get e.FriendlyMatch.
        matchcontrollerInstance.UpdateMatchScreen (MatchScreen.MatchScreenType.Quiz, e.Quiz);
        break;
      }

      case MatchResponse.match_list_add:
        dashboardScreenInstance.FriendMatchScreenInstance.
          ShowInviteSentPanel (e.FriendlyMatch);
        break;
      
      case MatchResponse.match_result:
        dashboardScreenInstance.ShowGameResult (e.FriendlyMatch);
        break;

      case MatchResponse.unfinished_match_result:
        // Unfinished match results go to the same result screen as finished ones.
        dashboardScreenInstance.ShowGameResult (e.FriendlyMatch);
        break;
      
      case MatchResponse.notification:
        dashboardScreenInstance.ShowNotification (e.Notification, e.FriendlyMatch, false);
        break;
      
      case MatchResponse.tournament_list:
        dashboardScreenInstance.UpdateTournament (e.Tournaments);
        break;
      
      case MatchResponse.enrolled_tournament:
        dashboardScreenInstance.JoinTournamentResponse (e.Tournament);
        break;
      
      case MatchResponse.create_match_success:
      case MatchResponse.refresh_list:
        dashboardScreenInstance.CheckCurrentScreen();
        break;
      
      case MatchResponse.nudged_opponent:
        break;
      
      case MatchResponse.tournament_detail:
        dashboardScreenInstance.ShowTournamentDetails (e.Tournament);
        break;
      
      case MatchResponse.tournament_match_list:
        dashboardScreenInstance.ShowTournamentMatches (e.Tournament);
        break;
      
      case MatchResponse.leaguetable:
        dashboardScreenInstance.ShowLeagueTable (e.Tournament);
        break;
    }
  }

  /// <summary>
  /// The active or pending list is updated by GameType first, then ResponseType is checked. One
  /// event can therefore update a list and also open a rematch or past-match view.
  /// </summary>
  private void onModelMatchesEventHandler(object _sender, ModelMatchesEventArgs e)
  {
    if (e.GameType == HTMatch.GameType.ACTIVE)
    {
      dashboardScreenInstance.UpdateActiveMathes (e.Matches);
    }
    else if (e.GameType == HTMatch.GameType.PENDING)
    {
      dashboardScreenInstance.UpdatePendingMatches (e.Matches);
    }

    switch (e.ResponseType)
    {
      case MatchResponse.rematch_list:
        dashboardScreenInstance.ShowRematchScreen (e.Matches);
        break;

      case MatchResponse.past_match_list:
        dashboardScreenInstance.ShowOpponentPastMatchesHistory(e.Matches, e.User);
        break;
    }
  }
  
  #endregion
	 

	/// <summary>
	/// Each play-mode tab asks a model for its data. The results come back through the event
	/// handlers above.
	/// </summary>
	private void onDashboardPanelEvent(object _sender, DashboardPanelEventArgs e)
  {
    switch (e.PlayModeType)
    {
      case DashboardScreen.PlayMode.FriendMatch:
        matchModelInstance.ListActiveMatchesRequest();
        break;

      case DashboardScreen.PlayMode.PendingGame:
        matchModelInstance.ListPendingMatchesRequest();
        break;
      case DashboardScreen.PlayMode.Tournament:
        matchModelInstance.ListTournamentRequest();
        break;
      case DashboardScreen.PlayMode.TournamentMatchList:
        // Passes null as the tournament, while list_tournament_match in
        // onDashboardScreenEventHandler passes e.Tournament.
        matchModelInstance.ListTournamentMatchRequest(null);
        break;
      case DashboardScreen.PlayMode.Leaderboard:
        // The leaderboard tab opens on the monthly timeframe. The ALLTIME button switches it in
        // onLeaderboardScreenEventHandler.
        accountModelInstance.GetLeaderboardRequest(Leaderboard.TimeFrame.MONTH);
        break;
    }
  }

  /// <summary>
  /// Three independent switches run in order. One event can trigger an account request, a match
  /// request and a misc request together, and a field with no matching case does nothing.
  /// </summary>
  private void onDashboardScreenEventHandler(object sender, DashboardScreenEventArgs e)
  {

    /*Account Model Request */
    switch (e.AccountRequestType)
    {
      case AccountRequest.get_profile:
        accountModelInstance.GetProfileRequest (e.User);
        break;
      
      case AccountRequest.store_list:
        accountModelInstance.GetStoreListRequest();
        break;
     
      case AccountRequest.get_reward:
        accountModelInstance.GetRewardRequest();
        break;
      
      case AccountRequest.claim_reward:
        accountModelInstance.ClaimRewardRequest();
        break;
      
      case AccountRequest.get_friends_details:
        // The friends request goes to the Facebook model, not the account model.
        facebookModelInstance.GetFriendsRequest();
        break;
      
      case AccountRequest.confirm_maintenance:
        accountModelInstance.AcknowledgeMaintenance();
        break;
      
      case AccountRequest.get_achievement:
        accountModelInstance.GetAchievementRequest (e.User.UUID);
        break;
      
      case AccountRequest.like_facebook:
        accountModelInstance.LikeFacebook();
        break;
      
      case AccountRequest.list_honour:
        accountModelInstance.ListHonour (e.User);
        break;
    }

    /* Match Model Request */
    switch (e.MatchRequestType)
    {
      case MatchRequest.create_match_random:
        matchModelInstance.CreateRandomMatchRequest();
        break;
      
      case MatchRequest.rematch_list:
        matchModelInstance.GetRematchListRequest();
        break;
      
      case MatchRequest.accept_match:
        matchModelInstance.AcceptMatchRequest (e.Match);
        break;
      
      case MatchRequest.open_game:
        matchModelInstance.OpenGameRequest (e.Match);
        break;
      
      case MatchRequest.spin_event_wheel:
        matchModelInstance.SpinEventWheelRequest (e.Match);
        break;
      
      case MatchRequest.get_match_result:
        matchModelInstance.GetMatchResultRequest (e.Match);
        break;
      
      case MatchRequest.create_match:
        matchModelInstance.CreateMatchRequest (e.User);
        break;
      
      case MatchRequest.create_match_challege_friend:
        matchModelInstance.ChallengeFriendRequest (e.User);
        break;
      
      case MatchRequest.list_past_matches:
        matchModelInstance.ListPastMatchesRequest (e.User);
        break;
      
      case MatchRequest.join_tournament:
        matchModelInstance.JoinTournamentRequest (e.Tournament);
        break;
      case MatchRequest.acknowledge_match_end:
        matchModelInstance.AcknowledgeMatchEndRequest (e.Match);
        break;
      
      case MatchRequest.get_unfinished_match_result:
        matchModelInstance.GetUnfinishedMatchResultRequest (e.Match, e.User);
        break;
      
      case MatchRequest.count_match:
        matchModelInstance.CountMatchRequest();
        break;
      
      case MatchRequest.nudge_opponent:
        matchModelInstance.NudgeOpponentRequest (e.Match);
        break;
      
      case MatchRequest.get_tournament_details:
        matchModelInstance.GetTournamentDetailsRequest (e.Tournament);
        break;
      
      case MatchRequest.list_tournament_match:
        matchModelInstance.ListTournamentMatchRequest (e.Tournament);
        break;
      
      case MatchRequest.get_league_table:
        matchModelInstance.GetLeagueTableRequest (e.Tournament);
        break;
    }

    /*Misc Request */
    switch (e.RequestType)
    {
      case DashboardScreenEventArgs.RequestTypes.MigrateFB:
        accountModelInstance.RestoreAccountRequest (true);
        break;

      case DashboardScreenEventArgs.RequestTypes.AppResume:
        break;
      case DashboardScreenEventArgs.RequestTypes.Logout:
        // Logout follows the same steps as the reset_account response.
        accountModelInstance.InitDeviceRequest(true);
        ScreenControllerInstance.ShowLanding(true);
        break;
      case DashboardScreenEventArgs.RequestTypes.ResetAccount:
        accountModelInstance.ResetAccountRequest();
        break;
      
      case DashboardScreenEventArgs.RequestTypes.RewardClaimed:
        // The only place the flag is cleared, so the next queued reward can start.
        IsRewardAnimating = false;
        CheckRewards();
        break;
      
      case DashboardScreenEventArgs.RequestTypes.UpdateSetting:
        // Saves the screen's DeviceSetting. It was set from the account model at construction and
        // on each settings response.
        accountModelInstance.SaveSettingRequest (dashboardScreenInstance.DeviceSetting);
        break;

      case DashboardScreenEventArgs.RequestTypes.ShowTutorial:
        // The dashboard is removed before the tutorial is shown.
        ScreenControllerInstance.RemoveDashboard();
        ScreenControllerInstance.ShowTutorial();
        break;
      
      case DashboardScreenEventArgs.RequestTypes.CloseBanner:
        CheckRewards();
        break;
    }
  }

  /// <summary>
  /// Starts a purchase by store product id. Success comes back as purchase_success, which sends the
  /// buy request to the server.
  /// </summary>
  void onPlaystoreEventHandler (object _sender, PlaystoreScreenEventArgs e)
  {
    /* Buy Item From store */
    playstoreModelInstance.PurchaseItemFromStore (e.htDetails.StoreProductId);
  }

  /// <summary>
  /// Handles events from both the screen and the Facebook model. Profile-based cases forward
  /// e.Profile to the account model.
  /// </summary>
  private void onFacebookEventHandler(object _sender, FacebookEventArgs e)
  {
    switch (e.EventType)
    {
      case FacebookEventArgs.EventTypes.LOGIN:
        facebookModelInstance.LoginWithReadPermissions();
        break;
      case FacebookEventArgs.EventTypes.INVITE:
        facebookModelInstance.InviteFriendRequest();
        break;
      case FacebookEventArgs.EventTypes.UPDATE_USER_DETAIL:
        accountModelInstance.LinkAccountRequest (e.Profile);
        break;
      case FacebookEventArgs.EventTypes.GET_FRIEND_LIST:
        accountModelInstance.GetFriendSocialDetailRequest (e.Profile);
        break;
    }
  }

  /// <summary>
  /// Switches the leaderboard between all-time and monthly. The leaderboard response then fills the
  /// screen.
  /// </summary>
  private void onLeaderboardScreenEventHandler (object sender, LeaderboardScreenEventArgs e)
  {
    switch(e.Action)
    {
      case LeaderboardScreenEventArgs.ActionType.ALLTIME:
       accountModelInstance.GetLeaderboardRequest (Leaderboard.TimeFrame.ALL); 
       break;
      case LeaderboardScreenEventArgs.ActionType.MONTHLY:
       accountModelInstance.GetLeaderboardRequest (Leaderboard.TimeFrame.MONTH); 
       break;
    }
  }

   /// <summary>
   /// Requests achievements for whichever profile raised the event. The achievement_list response
   /// fills the achievement panel.
   /// </summary>
   private void onAchievementHandler (HTUser u)
  {
     accountModelInstance.GetAchievementRequest (u.UUID); 
  }

  private void onBannerEventHandler()
  {
    accountModelInstance.ListBannerRequest();
  }
}
