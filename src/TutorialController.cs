/*
 * Runs the tutorial screen and hands off to the dashboard. Completing the tutorial sends a view
 * request to the account model and waits for the view_tutorial response before switching screens,
 * while skipping calls SkipTutorial and switches at once.
 */
using System;
using UnityEngine;

public class TutorialController : ITutorialController
{
	private IAccountModel accountModel;
	private ITutorialScreen tutorialScreen;

	public TutorialController(IAccountModel accountModel, ITutorialScreen tutorialScreen)
	{

		this.accountModel = accountModel;
		this.tutorialScreen = tutorialScreen;
		
		this.tutorialScreen.TutorialScreenEventHandler += onTutorialScreenEventHandler;
		this.tutorialScreen.User = accountModel.User;
		
		this.accountModel.AccountEventHandler += onAccountModelEventHandler;
	}

	public IScreenController ScreenControllerInstance { private get; set; }

	/// <summary>
	/// The screen is destroyed and the account subscription removed.
	/// </summary>
	public void OnDestroy()
	{
		this.accountModel.AccountEventHandler -= onAccountModelEventHandler;
		UnityEngine.Object.Destroy (tutorialScreen.gameObject);
	}

	private void onAccountModelEventHandler(object sender, AccountEventArgs e)
	{
		switch (e.ResponseType)
		{
			case NodeServer.AccountResponse.view_tutorial: 
				// RemoveTutorial runs first so the tutorial screen is destroyed before
				// ShowDashboard checks whether the tutorial was viewed.
				this.ScreenControllerInstance.RemoveTutorial();
				ScreenControllerInstance.ShowDashboard();
				break;
		}
	}

	private void onTutorialScreenEventHandler(object sender, TutorialScreenEventArgs e)
	{
		switch (e.RequestType)
		{
			case TutorialScreenEventArgs.Type.TUTORIAL_COMPLETE: 
				accountModel.ViewTutorialRequest();				
				break;

			case TutorialScreenEventArgs.Type.TUTORIAL_SKIP: 
				accountModel.SkipTutorial();
				this.ScreenControllerInstance.RemoveTutorial();
				ScreenControllerInstance.ShowDashboard();
				break;
		}
	}

}
