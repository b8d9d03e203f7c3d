/*
 * Builds one DashboardController in the constructor from the socket, Facebook, playstore, account
 * and match models and the dashboard screen. That controller is then exposed as Controller.
 */
using UnityEngine;

public class DashboardControllerFactory : IDashboardControllerFactory
{
    public DashboardControllerFactory(IHTSocketModel socketModel, IFacebookModel facebookModel, IPlaystoreModel playstoreModel, IAccountModel accountModel, IMatchModel matchModel, IDashboardScreen view)
    {
		Controller = new DashboardController(socketModel, facebookModel, playstoreModel, accountModel, matchModel, view);
	}

	public IDashboardController Controller{get;private set;}
}
