/*
 * Builds one LandingController from the socket, Facebook and account models and the landing
 * screen, and exposes it as Controller.
 */
using UnityEngine;

public class LandingControllerFactory : ILandingControllerFactory
{
    public LandingControllerFactory(IHTSocketModel socketModel, IFacebookModel facebookModel, IAccountModel accountModel, ILandingScreen view)
    {
        Controller = new LandingController(socketModel, facebookModel, accountModel, view);
	}

    public ILandingController Controller{
		get;
		private set;
	}
}
