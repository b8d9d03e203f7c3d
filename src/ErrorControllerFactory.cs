/*
 * Builds one ErrorController from the socket, account and match models and the error screen, and
 * exposes it as Controller.
 */
using UnityEngine;

public class ErrorControllerFactory : IErrorControllerFactory
{
    public ErrorControllerFactory(IHTSocketModel socketModel, IAccountModel accountModel, IMatchModel matchModel, IErrorScreen errorScreen)
    {
        Controller = new ErrorController(socketModel, accountModel, matchModel, errorScreen);
	}

    public IErrorController Controller { get; private set; }
}
