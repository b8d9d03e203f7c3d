/*
 * Turns socket errors, disconnects and match failures into error-screen messages and recovery
 * steps. Invalid, terminated or unknown-device accounts re-run device init with true,
 * DEVICE_NOT_LOGIN with false, and ALREADY_LOGGED_IN re-inits the user. Dismissing a
 * connection-failure message retries device init, and dismissing match-expired returns to the
 * dashboard. ScreenControllerInstance must be set before any handler that navigates.
 */
using UnityEngine;
using static NodeServer;

public class ErrorController : IErrorController
{
	private IHTSocketModel socketModelInstance;
	private IAccountModel accountModelInstance;
	private IMatchModel matchModelInstance;
	private IErrorScreen errorScreenInstance;

	public ErrorController (IHTSocketModel socketModel, IAccountModel accountModel, IMatchModel matchModel, IErrorScreen errorScreen)
	{
		// socket model init
		socketModelInstance = socketModel;
		socketModelInstance.HTSocketModelEventHandler += onSocketModelHandler;

		// account model init
		accountModelInstance = accountModel;

		// match model init
		matchModelInstance = matchModel;
		matchModelInstance.MatchModelEventHandler += onMatchModelEventHandler;

		errorScreenInstance = errorScreen;
		errorScreenInstance.ErrorScreenEventHandler += onErrorScreenEventHandler;
	}
	
	public IScreenController ScreenControllerInstance {private get; set;}

	#region View Event Handlers

	/// <summary>
	/// nameTaken is checked first, so when both flags are true the "different team name" message
	/// wins. When both are false the plain prompt is shown.
	/// </summary>
	public void ShowRegisterError (bool nameTaken, bool invalidName)
	{
		if (nameTaken)
		{
			errorScreenInstance.ShowMessage (AppError.NONE, "Please enter different team name!");
		}
		else if (invalidName)
		{
			errorScreenInstance.ShowMessage (AppError.NONE, "Please enter valid team name!");
		}
		else
		{
			errorScreenInstance.ShowMessage (AppError.NONE, "Please enter your team name!");
		}
	}

	#endregion

	#region SocketModel Response Callbacks
	private void onSocketModelHandler(object _sender, HTSocketModelEventArgs e)
	{
		switch (e.SocketRequestType)
		{
			case HTSocketModel.HTSocketRequestType.error:
				Debug.Log ("onSocketModelHandler: error " + e.ErrorType);
				switch (e.ErrorType)
				{
				case HTSocketModel.GameErrorType.INVALID_DEVICE_ID:
				case HTSocketModel.GameErrorType.USER_ACCOUNT_TERMINATED:
				case HTSocketModel.GameErrorType.INVALID_USER_ACCOUNT:
					// These three account errors share one recovery: device init with true.
					accountModelInstance.InitDeviceRequest(true);
					break;
				
				case HTSocketModel.GameErrorType.DEVICE_NOT_LOGIN:
					accountModelInstance.InitDeviceRequest(false);
					break;
				
				case HTSocketModel.GameErrorType.TOURNAMENT_LEVEL_TOO_LOW:
					errorScreenInstance.ShowMessage(AppError.GAME_ERROR, "Your level is too low!");
					break;
				
				case HTSocketModel.GameErrorType.NOT_ENOUGH_CASH:
					errorScreenInstance.ShowMessage (AppError.GAME_ERROR, "Not enough cash!");
					break;
				
				case HTSocketModel.GameErrorType.MATCH_EXPIRED:
					errorScreenInstance.ShowMessage (AppError.MATCH_EXPIRED, "Match expired!");
					break;
					
				case HTSocketModel.GameErrorType.INCOMPLETE_INFORMATION:
					errorScreenInstance.ShowMessage (AppError.GAME_ERROR, "Incomplete information");
					break;
				
				case HTSocketModel.GameErrorType.LOGGED_IN_TO_ANOTHER_DEVICE:
					// The message is shown before navigating, then the device is re-initialised
					// and the landing screen is opened.
					errorScreenInstance.ShowMessage (AppError.GAME_ERROR, "your account has already been migrated");
					accountModelInstance.InitDeviceRequest (true);
					ScreenControllerInstance.ShowLanding (true);
					break;
					
				case HTSocketModel.GameErrorType.ALREADY_LOGGED_IN:
					accountModelInstance.InitUserRequest();
					break;
				
				// Unlisted errors other than NONE are treated as a connection failure: landing
				// screen and socket closed. Dismissing that message retries via CONNECTION_FAILURE
				// below.
				default:
					// Show gameError for any other serverError.
					if (e.ErrorType != HTSocketModel.GameErrorType.NONE)
					{
						errorScreenInstance.ShowMessage (AppError.CONNECTION_FAILURE, string.Empty);
						ScreenControllerInstance.ShowLanding (false);
						socketModelInstance.Socket.Close ();
					}
					break;
				}
				break;
				
			case HTSocketModel.HTSocketRequestType.connect:
				// A successful connect clears any error message still showing.
				errorScreenInstance.RemoveScreen();
				break;
				
			case HTSocketModel.HTSocketRequestType.disconnect:
				// Shows the message and goes to landing. No reconnect is attempted here.
				errorScreenInstance.ShowMessage(AppError.NONE, "You were disconnected from the server");
				ScreenControllerInstance.ShowLanding (false);
				break;
		}
	}
	#endregion

	#region MatchModel Event Handlres

	private void onMatchModelEventHandler(object _sender, MatchModelEventArgs e)
	{
		switch (e.ResponseType)
		{
			case MatchResponse.create_match_fail:
			case MatchResponse.accept_match_fail:
			  // Both failures show the stamina message with its refresh time.
			  errorScreenInstance.ShowStaminaErrorMessage (e.StaminaRefreshTime);
			  break;
		}
	}
	#endregion

	#region ErrorScreen Event Handlres

	/// <summary>
	/// Runs when a message is dismissed. Only connection failure and match expiry trigger follow-up
	/// actions.
	/// </summary>
	void onErrorScreenEventHandler (object _sender, ErrorScreenEventArgs e)
	{
		switch (e.EventType)
		{
			case AppError.CONNECTION_FAILURE:
			accountModelInstance.InitDeviceRequest(false);
			break;

			case AppError.MATCH_EXPIRED:
			ScreenControllerInstance.ShowDashboard();
		  break;
		}
	}
	#endregion


}
