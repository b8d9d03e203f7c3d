/*
 * Owns the app's models and switches between the landing, dashboard, match and tutorial screens.
 * The constructor builds the socket, Facebook, OneSignal, account, match and Play Store models in
 * dependency order, creates the error and maintenance controllers once, and then shows the landing
 * screen. Each Show method removes screens that must not coexist, creates its controller and view
 * through factories when none exists, and sets itself as the controller's
 * ScreenControllerInstance. Each Remove method calls the controller's OnDestroy and drops its
 * factory, so the next Show builds it fresh. App pause and resume events are forwarded to the
 * account model.
 */
using System;
using UnityEngine;
using static NodeServer;

public class ScreenController : IScreenController
{
	/*
	 * Factories
	 */
	private IHTSocketModelFactory htSocketModelFactory;
	private IFacebookModelFactory facebookModelFactory;
	private IAccountModelFactory accountModelFactory;
	private IMatchModelFactory matchModelFactory;

	private IPlaystoreModelFactory playstoreModelFactory;

	private IOneSignalModelFactory oneSignalFactory;


	/*
	 * Screen Factories
	 */
	private ILandingControllerFactory landingControllerFactory;
	private ILandingViewFactory landingViewFactory;
	private IErrorControllerFactory errorControllerFactory;
	private IDashboardControllerFactory dashboardControllerFactory;
	private IMatchControllerFactory matchControllerFactory;
	private ITutorialControllerFactory tutorialControllerFactory;

	private FootballKing footballKingInstance;

	public ScreenController(SocketIO.SocketIOComponent socketIOComponent, FootballKing footballKingComponent)
	{
		this.footballKingInstance = footballKingComponent;
		this.footballKingInstance.FootballKingEventHandler += footballKingEventHandler;

		/*
		 * create models
		 */
		htSocketModelFactory = new HTSocketModelFactory(socketIOComponent);
		facebookModelFactory = new FacebookModelFactory();
		oneSignalFactory = new OneSignalModelFactory();
		// Account and match models share one socket model; the account model also needs OneSignal,
		// so those factories are created first.
		accountModelFactory = new AccountModelFactory(htSocketModelFactory.Model, oneSignalFactory.Model);
		matchModelFactory = new MatchModelFactory(htSocketModelFactory.Model);

		// The match model reaches the account model through this property, so it is set right
		// after both exist and before any screen is built.
		matchModelFactory.Model.AccountModelInstance = accountModelFactory.Model;
		
		playstoreModelFactory = new PlaystoreModelFactory();

		/*
		 * Init screens
		 */
		this.InitErrorScreen();
		// Error and maintenance controllers are built before the landing screen, because the
		// landing controller reaches both through this controller.
		this.initMaintenanceScreen();
		// Passing false leaves the init screen that Start shows, without forcing the login screen.
		this.ShowLanding(false);
		
		// Local reminders are scheduled once the OneSignal id is known at startup, and again each
		// time the app resumes.
		oneSignalFactory.Model.OneSignalEventHandler += (sender, e) =>
		{
			if (e.Type == OneSignalEventArgs.EventTypes.REGISTER)
				oneSignalFactory.Model.CreateLocalNotification(footballKingInstance);
		};
	}

	/*
	 * Getters and Setters 
	 */
	public IErrorController ErrorControllerInstance{get; private set;}
	public IMaintenanceController MaintenanceControllerInstance{get;private set;}
	/*
	 * Delegate
	 */
	private void footballKingEventHandler(object sender, FootballKingEventArgs e) 
	{
		switch (e.Type)
		{
			case FootballKingEventArgs.Types.APPLICATION_STATUS_UPDATED :
				// The account model learns the pause state on every status change; local
				// notifications are rescheduled only when the app resumes, that is when it is not
				// paused.
				accountModelFactory.Model.UpdateAppStatusRequest(footballKingInstance.IsApplicationPause);
				if(!footballKingInstance.IsApplicationPause) 
				{
					oneSignalFactory.Model.CreateLocalNotification(footballKingInstance);
				}

				break;
		}
	}

	/*
	 * Landing
	 */
	public ILandingController ShowLanding(bool isConnected)
	{
		// Returning to landing clears any dashboard or match screen and resets the user data
		// first.
		this.RemoveDashboard();
		this.RemoveMatchScreen();
		this.accountModelFactory.Model.ResetUserData();

		// An existing landing controller is reused, and Start is called on it in either case.
		if (this.landingControllerFactory == null)
		{
			landingViewFactory = new LandingViewFactory();
			landingViewFactory.View.User = this.accountModelFactory.Model.User;

			this.landingControllerFactory = new LandingControllerFactory(htSocketModelFactory.Model, facebookModelFactory.Model, accountModelFactory.Model, landingViewFactory.View);
			landingControllerFactory.Controller.ScreenControllerInstance = this;
			landingControllerFactory.Controller.FootballKingInstance = footballKingInstance;
		}
		this.landingControllerFactory.Controller.Start();

		// landingViewFactory holds the view of the landing controller, new or existing.
		if (isConnected == true)
		{
			// When already connected, the login screen is shown right after Start has shown the
			// init screen.
			landingViewFactory.View.ShowLoginScreen();
		}

		return landingControllerFactory.Controller;
	}

	private void RemoveLanding()
	{
		if (this.landingControllerFactory != null)
		{
			this.landingControllerFactory.Controller.OnDestroy();
			this.landingControllerFactory = null;
		}
	}

	/*
	 * Dashboard
	 */
	public IDashboardController ShowDashboard()
	{
		this.RemoveLanding();
		this.RemoveMatchScreen();
		
		// Users who have not viewed the tutorial are sent to it instead; the dashboard appears
		// only when the tutorial flow calls ShowDashboard again.
		if(accountModelFactory.Model.IsTutorialViewed)
		{
			if (this.dashboardControllerFactory == null)
			{
				IDashboardViewFactory dashboardViewFactory = new DashboardViewFactory();

				this.dashboardControllerFactory = new DashboardControllerFactory(htSocketModelFactory.Model, facebookModelFactory.Model, playstoreModelFactory.Model, accountModelFactory.Model, matchModelFactory.Model, dashboardViewFactory.View);
				dashboardControllerFactory.Controller.ScreenControllerInstance = this;
				dashboardControllerFactory.Controller.FootballKingInstance = footballKingInstance;
				dashboardControllerFactory.Controller.Start();

				return dashboardControllerFactory.Controller;
			}
		}
		else
		{
			this.ShowTutorial();
		}

		// Null is returned both when the tutorial is shown and when a dashboard controller already
		// exists.
		return null;
	}

	public void RemoveDashboard()
	{
		if (this.dashboardControllerFactory != null)
		{
			this.dashboardControllerFactory.Controller.OnDestroy();
			this.dashboardControllerFactory = null;
		}
	}

	/*
	 * Match
	 */
	public IMatchController ShowMatchScreen()
	{
		// Only the dashboard is removed here; an existing match controller is returned as it is.
		this.RemoveDashboard();

		if (this.matchControllerFactory == null)
		{
			IMatchScreenFactory matchViewFactory = new MatchScreenFactory();

			this.matchControllerFactory = new MatchControllerFactory(accountModelFactory.Model, matchModelFactory.Model, matchViewFactory.View);
			this.matchControllerFactory.Controller.ScreenControllerInstance = this;
		}
		return this.matchControllerFactory.Controller;
	}

	private void RemoveMatchScreen()
	{
		if (this.matchControllerFactory != null)
		{
			this.matchControllerFactory.Controller.OnDestroy();
			this.matchControllerFactory = null;
		}
	}

	/*
	 * All Screen
	 */
	private void InitErrorScreen()
	{
		IErrorScreenFactory errorViewFactory = new ErrorScreenFactory();
		
		this.errorControllerFactory = new ErrorControllerFactory(htSocketModelFactory.Model, accountModelFactory.Model, matchModelFactory.Model, errorViewFactory.View);
		this.ErrorControllerInstance = errorControllerFactory.Controller;
		this.ErrorControllerInstance.ScreenControllerInstance = this;
	}
	
	private void initMaintenanceScreen()
	{
		IMaintenaceScreenFactory maintenanceScreenFactory = new MaintenanceScreenFactory();
		IMaintenanceControllerFactory maintenanceControllerFactory = new MaintenanceControllerFactory(accountModelFactory.Model,maintenanceScreenFactory.View);
		this.MaintenanceControllerInstance = maintenanceControllerFactory.Controller;
	}

	/// <summary>
	/// The tutorial replaces the landing screen; the tutorial controller itself later calls
	/// RemoveTutorial and ShowDashboard.
	/// </summary>
	public void ShowTutorial()
	{
		RemoveLanding();
		if (this.tutorialControllerFactory == null)
		{
			ITutorialScreenFactory tutorialViewFactory = new TutorialScreenFactory();
			
			this.tutorialControllerFactory = new TutorialControllerFactory(accountModelFactory.Model, tutorialViewFactory.View);
			this.tutorialControllerFactory.Controller.ScreenControllerInstance = this;
		}

	}

	public void RemoveTutorial()
	{
		if (this.tutorialControllerFactory != null)
		{
			this.tutorialControllerFactory.Controller.OnDestroy();
			this.tutorialControllerFactory = null;
		}
	}

}
