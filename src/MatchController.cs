/*
 * Mediates the match screen: events from the match model update the wheel, category, quiz, cheat
 * and countdown views, and screen events become match-model requests or a return to the dashboard.
 * The constructor subscribes to account and match events, gives the screen the account model's
 * user and activates its game object, so the screen is visible as soon as the controller exists.
 * Leaving a match refreshes possessions through the account model before ScreenControllerInstance
 * shows the dashboard, so that property must be set before any exit event arrives. OnDestroy
 * removes the model subscriptions and destroys the screen object.
 */
using System;
using UnityEngine;
using static NodeServer;

public class MatchController : IMatchController
{
	/*
	 * Model references
	 */
	private IAccountModel accountModelInstance;
	private IMatchModel matchModelInstance;

	/*
	 * View references
	 */
	private IMatchScreen matchScreenInstance;

	/*
	 * Constructor
	 */
	public MatchController(IAccountModel accountModel, IMatchModel matchModel, IMatchScreen matchScreen)
	{
		/*
		 * Store local references
		 */
		this.accountModelInstance = accountModel;
		this.accountModelInstance.AccountEventHandler += onAccountModelEventHandler;

		this.matchModelInstance = matchModel;
		this.matchModelInstance.MatchModelEventHandler += onMatchModelEventHandler;
		
		this.matchModelInstance.MatchModelSocketEventHandler += onMatchModelResponse;
		
		this.matchScreenInstance = matchScreen;
		this.matchScreenInstance.User = accountModelInstance.User;
		this.matchScreenInstance.OnScreenEventUpdate += onMatchScreenEventHandler;
		this.matchScreenInstance.gameObject.SetActive(true);
	}

	/*
	 * Getters and Setters
	 */
	public IScreenController ScreenControllerInstance { private get; set; }

	/*
	 * Controller methods
	 */
	public void OnDestroy()
	{
		accountModelInstance.AccountEventHandler -= onAccountModelEventHandler;
		matchModelInstance.MatchModelEventHandler -= onMatchModelEventHandler;
		matchModelInstance.MatchModelSocketEventHandler -= onMatchModelResponse;

		UnityEngine.Object.Destroy(matchScreenInstance.gameObject);
	}

	/// <summary>
	/// Wheel and category views are shown from the attacker side, so this overload sets that flag
	/// before updating the screen.
	/// </summary>
	public void UpdateMatchScreen(MatchScreen.MatchScreenType type, HTMatch match)
	{
		this.matchScreenInstance.IsAttacker = true;
		this.matchScreenInstance.UpdateScreen(type, match);
	}

	/// <summary>
	/// Quiz updates need the model's current FriendlyMatch as context, so it is assigned before the
	/// quiz screen is refreshed.
	/// </summary>
	public void UpdateMatchScreen(MatchScreen.MatchScreenType type, HTQuiz quiz)
	{
		this.matchScreenInstance.MatchDetail = matchModelInstance.FriendlyMatch;
		this.matchScreenInstance.UpdateQuizScreen(type, quiz);
	}

	/*
	 * Account Callbacks
	 */
	private void onAccountModelEventHandler(object sender, AccountEventArgs e)
	{
		switch (e.ResponseType)
		{
			/*
			 * Tournament ended
			 */
			case AccountResponse.tournament_ended :
				// Data is cast to int as a tournament id, so a non-int payload throws
				// InvalidCastException; the message is shown only when the id matches the match
				// model's current tournament.
				int id = (int)e.Data;
				if(this.matchModelInstance.CurrentTournament.TournamentID == id)
				{
					this.matchScreenInstance.ShowTournamentMessage(null, null);
				}
				break;

		}
	}

	/*
	 * Match Callbacks
	 */
	private void onMatchModelEventHandler(object _sender, MatchModelEventArgs e)
	{
		switch (e.ResponseType)
		{
			// Same as the match overload of UpdateMatchScreen: the attacker flag is set, then the
			// wheel view opens.
			case MatchResponse.spinned_wheel:
				UpdateMatchScreen(MatchScreen.MatchScreenType.OpenWheel, e.FriendlyMatch);
				break;

			case MatchResponse.question_categories:
				matchScreenInstance.IsAttacker = true;
				matchScreenInstance.UpdateScreen(MatchScreen.MatchScreenType.Category, e.FriendlyMatch);
				break;

			// Follows the quiz overload of UpdateMatchScreen, taking the match from the model and
			// the quiz from the event.
			case MatchResponse.show_question:
				matchScreenInstance.MatchDetail = this.matchModelInstance.FriendlyMatch;
				matchScreenInstance.UpdateQuizScreen(MatchScreen.MatchScreenType.Quiz, e.Quiz);
				break;

			case MatchResponse.checked_answer :
				this.matchScreenInstance.ShowAnswerResponse(e.Quiz);
				break;

			case MatchResponse.cheat_eliminate :
				this.matchScreenInstance.UpdateCheat(MatchScreen.MatchScreenEventType.FiftyFifty, e.Quiz);
				break;
				
			case MatchResponse.cheat_extend :
				this.matchScreenInstance.UpdateCheat(MatchScreen.MatchScreenEventType.ExtraTime, e.Quiz);
				break;
				
			case MatchResponse.cheat_power :
				this.matchScreenInstance.UpdateCheat(MatchScreen.MatchScreenEventType.Powershot, e.Quiz);
				break;

			// A timeout is reported to the screen as a wrong answer, passing false instead of quiz
			// data.
			case MatchResponse.time_up :
				this.matchScreenInstance.ShowAnswerResponse(false);
				break;
				
			case MatchResponse.secondchance_timeup :
				this.matchScreenInstance.SecondChanceDisable();
				break;

			case MatchResponse.countdown :
				this.matchScreenInstance.UpdateQuestionTimeAllow(e.Quiz);
				break;

			case MatchResponse.countdown_secondchance :
				this.matchScreenInstance.UpdateSecondChanceTimeAllow(e.Quiz);
				break;

			case MatchResponse.respin_timeup :
				this.matchScreenInstance.RespinTimeup();
				break;

			case MatchResponse.respin_countdown :
				this.matchScreenInstance.RespinCountdown(e.RespinTime);
				break;

		}
	}
	
	/*
	 * Model Socket Callbacks
	 */
	private void onMatchModelResponse(object _sender, MatchModelSocketEventArgs e)
	{
	}

	/*
	 * Screen callbacks
	 */
	private void onMatchScreenEventHandler(object _sender, MatchScreenEventArgs e)
	{
		// ExitSpinWheel confirms the wheel before refreshing possessions and leaving, while
		// ExitScreen only refreshes and leaves.
		switch (e.Type)
		{
			case MatchScreen.MatchScreenEventType.Spin :
				matchModelInstance.SpinEventWheelRequest(e.FriendlyMatch);
				break;

			case MatchScreen.MatchScreenEventType.Respin :
				matchModelInstance.SpinEventWheelRedoRequest(e.FriendlyMatch);
				break;

			case MatchScreen.MatchScreenEventType.SpinContinue :
				matchModelInstance.ConfirmEventWheelRequest();
				break;

			case MatchScreen.MatchScreenEventType.ShowCategory :
				matchModelInstance.ListQuestionCategoryRequest(e.FriendlyMatch);
				break;

			case MatchScreen.MatchScreenEventType.ExitSpinWheel :
				matchModelInstance.ConfirmEventWheelRequest();
				accountModelInstance.RefreshPossessionRequest();
				ScreenControllerInstance.ShowDashboard();
				break;

			case MatchScreen.MatchScreenEventType.CategorySelect:
				matchModelInstance.SelectQuestionCategoryRequest(e.FriendlyMatch);
				break;

			case MatchScreen.MatchScreenEventType.SelectAnswer:
				matchModelInstance.AnswerQuestionRequest(e.Quiz);
				break;

			case MatchScreen.MatchScreenEventType.ExitScreen:
                accountModelInstance.RefreshPossessionRequest();
				ScreenControllerInstance.ShowDashboard();
				break;

			// ConfirmContinue is sent before the power-shot question is requested; skipping a
			// second chance uses the reverse order, skip first and then continue.
			case MatchScreen.MatchScreenEventType.ShowPowerShotQuestion:
				matchModelInstance.ConfirmContinue();
				matchModelInstance.GetPowerShotQuestionRequest();
				break;

			case MatchScreen.MatchScreenEventType.SecondChance:
				matchModelInstance.BuySecondChanceRequest(e.Quiz);
				break;

			case MatchScreen.MatchScreenEventType.SkipSecondChance :
				matchModelInstance.SkipSecondChanceRequest();
				matchModelInstance.ConfirmContinue();
				break;

			// All four cheat types share one request and pass the event's quiz; the event type
			// itself is not passed on here.
			case MatchScreen.MatchScreenEventType.FiftyFifty:
			case MatchScreen.MatchScreenEventType.ExtraTime:
			case MatchScreen.MatchScreenEventType.Powershot:
			case MatchScreen.MatchScreenEventType.Skip :
				matchModelInstance.UseCheatRequet(e.Quiz);
				break;
				
		}
	}
}
