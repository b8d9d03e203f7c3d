/*
 * Builds one MatchController from the account and match models and the match screen, and exposes
 * it as Controller.
 */
using UnityEngine;

public class MatchControllerFactory : IMatchControllerFactory
{
	public MatchControllerFactory(IAccountModel accountModel, IMatchModel matchModel, IMatchScreen matchScreen)
	{
		Controller = new MatchController(accountModel, matchModel, matchScreen);
	}

	public IMatchController Controller {get;private set;}
}
