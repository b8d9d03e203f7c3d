/*
 * Drives the landing flow by turning model events into screen changes and screen requests into
 * model calls. The constructor subscribes to socket, Facebook, account and landing-screen events.
 * A socket connect starts account initialisation, and an init_user response then picks the next
 * step from the user's team name, Facebook id, thumbnail and daily rewards: the login screen, the
 * team name panel, avatar selection, a reward request or the dashboard. ScreenControllerInstance
 * must be set before any handler that reaches the dashboard, error or maintenance screens runs.
 */
using System;
using UnityEngine;
using static NodeServer;

public class LandingController : ILandingController
{
	/*
	 * Model references
	 */
	private IAccountModel accountModelInstance;
	private IHTSocketModel socketModelInstance;
	private IFacebookModel facebookModelInstance;

	/*
	 * View references
	 */
	private ILandingScreen landingScreenInstance;

	/*
	 * Constructor
	 */
	public LandingController(IHTSocketModel socketModel, IFacebookModel facebookModel, IAccountModel accountModel, ILandingScreen view)
	{
		/*
		 * Store local references
		 */
		this.socketModelInstance = socketModel;
		// The handlers are live from construction, before Start shows the init screen, so a
		// connect event arriving earlier still starts account initialisation.
		this.socketModelInstance.HTSocketModelEventHandler += onSocketModelHandler;

		this.facebookModelInstance = facebookModel;
		this.facebookModelInstance.FacebookModelEventHandler += onFacebookEventHandler;

		this.accountModelInstance = accountModel;
		this.accountModelInstance.AccountEventHandler += onAccountModelEventHandler;
		this.accountModelInstance.AccountErrorEventHandler += onAccountErrorHandler;

		this.landingScreenInstance = view;
		this.landingScreenInstance.LandingScreenEventHandler += onLandingScreenEventHandler;
	}

	/*
	 * Getters and Setters
	 */
	public IScreenController ScreenControllerInstance { private get; set; }
	public IFootballKing FootballKingInstance { private get; set; }

	/*
	 * Controller methods
	 */
	public void Start()
	{
		// Only the initial screen is shown here; the next screen is chosen later by the account
		// handler.
		landingScreenInstance.ShowInitScreen();
	}

	/// <summary>
	/// Removes the account and landing-screen subscriptions, then destroys the view's game object;
	/// the view reference is cleared, so it must not be used after this call.
	/// </summary>
	public void OnDestroy()
	{
		accountModelInstance.AccountEventHandler -= onAccountModelEventHandler;
		accountModelInstance.AccountErrorEventHandler -= onAccountErrorHandler;
		landingScreenInstance.LandingScreenEventHandler -= onLandingScreenEventHandler;
		UnityEngine.Object.Destroy(landingScreenInstance.gameObject);
		landingScreenInstance = null;
	}

	/*
	 * Delegate
	 */
	private void onSocketModelHandler(object _sender, HTSocketModelEventArgs e)
	{
		// Only a connect response is acted on; every other socket request type is ignored here.
		switch (e.SocketRequestType)
		{
			case HTSocketModel.HTSocketRequestType.connect :
				/*
				 * Init user account
				 */
				accountModelInstance.InitModel();
				break;
		}
	}

	/// <summary>
	/// Handles account events in two passes, first by ResponseType and then by ScreenType, so one
	/// event can both change a landing screen and start a Facebook login or open the dashboard.
	/// </summary>
	private void onAccountModelEventHandler(object _sender, AccountEventArgs e)
	{
		switch (e.ResponseType)
		{
			case AccountResponse.registered :
				// A user registered without a social connection still needs an avatar; a social
				// user skips that step and goes straight to requesting the daily reward.
				if (e.User.SocialConnectType == HTUser.SocialType.NONE)
				{
					/*
					 * New user - Queue in a screen for photo selection
					 */
					landingScreenInstance.ShowSelectAvatarScreen();
				}
				else
				{
					/*
					 * Fb user - no Photo update needed
					 */
					accountModelInstance.GetRewardRequest();
				}
				break;
				
			// Example routes: a TeamName of "" with FBId set shows the team name panel, and with
			// FBId null the login screen. With a team name set, an empty ThumbnailURL leads to
			// avatar selection, a null DailyRewards to a reward request, and otherwise to the
			// dashboard.
			case AccountResponse.init_user :
				/*
				 * Check if user has teamname
				 */
				if (e.User.TeamName == string.Empty || string.IsNullOrEmpty(e.User.TeamName))
				{
					/*
					 * Check if user is logged with fb
					 */
					if (e.User.FBId != null)
					{
						landingScreenInstance.ShowTeamNamePanel();
					}
					else
					{
						landingScreenInstance.ShowLoginScreen();
					}
				}
				else
				{
					if (string.IsNullOrEmpty(e.User.ThumbnailURL))
					{
						landingScreenInstance.ShowSelectAvatarScreen();
					}
					else if (e.User.DailyRewards == null)
					{
						accountModelInstance.GetRewardRequest();
					}
					else
					{
						ScreenControllerInstance.ShowDashboard();
					}
				}
				break;
				
			// The reward list is shown whichever path requested it; claiming a reward then leads
			// to the dashboard.
			case AccountResponse.reward_list :
				landingScreenInstance.ShowDailyRewardScreen();
				break;
				
			case AccountResponse.reward_claimed :
				ScreenControllerInstance.ShowDashboard();
				break;
				
			case AccountResponse.photo_updated :
				landingScreenInstance.AvatarPhotoUpdated();
				break;
				
			// After the account is linked with Facebook, the user is asked for a team name.
			case AccountResponse.linked_account :
				landingScreenInstance.ShowTeamNamePanel();
				break;
				
			case AccountResponse.migrate_account :
				landingScreenInstance.ShowConfirmMigration();
				break;

			// The maintenance screen's flag follows the account model's state; the screen is shown
			// with the model's message while maintenance is on and removed once it ends.
			case AccountResponse.under_maintenance :
				this.ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.IsUnderMaintenance = this.accountModelInstance.IsUndermaintenance;

				if(this.accountModelInstance.IsUndermaintenance)
				{
					this.ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.ShowScreen(this.accountModelInstance.MaintenanceMessage);
				}
				else
				{
					this.ScreenControllerInstance.MaintenanceControllerInstance.MaintanceScreenInstance.RemoveScreen();
				}
				break;
		}

		/*
		 * Extra commands
		 */
		switch (e.ScreenType)
		{
			// This second switch runs for every account event, whatever its ResponseType.
			case AccountEventArgs.ScreenTypes.facebook :
				this.facebookModelInstance.LoginWithReadPermissions();
				break;
				
			case AccountEventArgs.ScreenTypes.dashboard :
				ScreenControllerInstance.ShowDashboard();
				break;
		}
	}
	
	
	/*
	 * Screen callbacks
	 */
	private void onLandingScreenEventHandler(object sender, LandingScreenEventArgs e)
	{
		// Each screen request becomes one model call or one navigation step; the no-name and
		// invalid-name cases only show a register error, differing in the second argument, and do
		// not contact the model.
		switch (e.RequestType)
		{
			case LandingScreenEventArgs.RequestTypes.Register :
				accountModelInstance.RegisterRequest(e.User);
				break;
				
			case LandingScreenEventArgs.RequestTypes.RegisterNoName :
				ScreenControllerInstance.ErrorControllerInstance.ShowRegisterError(false, false);
				break;
				
			case LandingScreenEventArgs.RequestTypes.RegisterInvalidName :
				ScreenControllerInstance.ErrorControllerInstance.ShowRegisterError(false, true);
				break;
				
			case LandingScreenEventArgs.RequestTypes.UpdateAvatar :
				accountModelInstance.UpdateUserPhotoRequest(e.User);
				break;
				
			case LandingScreenEventArgs.RequestTypes.GetDailyReward :
				accountModelInstance.GetRewardRequest();
				break;
				
			case LandingScreenEventArgs.RequestTypes.ClaimReward :
				accountModelInstance.ClaimRewardRequest();
				break;
				
			case LandingScreenEventArgs.RequestTypes.ShowDashboard :
				ScreenControllerInstance.ShowDashboard();
				break;
				
			case LandingScreenEventArgs.RequestTypes.FacebookLogin :
				facebookModelInstance.LoginWithReadPermissions();
				break;
				
			case LandingScreenEventArgs.RequestTypes.MigrateFB :
				accountModelInstance.RestoreAccountRequest(true);
				break;
		}
	}
	
	/*
	 * Account error
	 */
	private void onAccountErrorHandler(object _sender, AccountErrorEventArgs e)
	{
		// A checked_screenname failure and a registered failure show the same register error;
		// other error types are ignored here.
		switch (e.ResponseType)
		{
			case AccountResponse.checked_screenname :
				ScreenControllerInstance.ErrorControllerInstance.ShowRegisterError(true, false);
				break;
				
			case AccountResponse.registered :
				ScreenControllerInstance.ErrorControllerInstance.ShowRegisterError(true, false);
				break;
		}
	}

	/*
	 * FB event handler
	 */
	private void onFacebookEventHandler(object sender, FacebookEventArgs e) 
	{
		switch (e.EventType)
		{
			// With no Facebook id stored yet, the profile is used to link the account; otherwise
			// the existing Facebook user's name and photo are refreshed from it.
			case FacebookEventArgs.EventTypes.UPDATE_USER_DETAIL :
				if (this.accountModelInstance.User.FBId == null)
				{
					/*
					 * Link user with facevbook
					 */
					this.accountModelInstance.LinkAccountRequest(e.Profile);
				}
				else
				{
					/*
					 * Update user facebook profile
					 */
					this.accountModelInstance.User.Name = e.Profile.Name;
					// The photo request is sent only when the stored thumbnail is missing or
					// differs from the profile picture URL, so an unchanged picture causes no
					// request.
					if (this.accountModelInstance.User.ThumbnailURL == null || this.accountModelInstance.User.ThumbnailURL != e.Profile.PictureURL)
					{
						/*
					 	 * Update photo
						 */
						this.accountModelInstance.User.ThumbnailURL = e.Profile.PictureURL;
						this.accountModelInstance.UpdateUserPhotoRequest(this.accountModelInstance.User, true);
					}

					// Only a null TeamName shows the panel on this path.
					if (this.accountModelInstance.User.TeamName == null)
					{
						/*
						 * User teamname is not set
						 */
						landingScreenInstance.ShowTeamNamePanel();
					}
				}
				break;
		}
	}
}
