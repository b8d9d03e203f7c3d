/*
 * Builds one ScreenController from the SocketIOComponent and the FootballKing component, and
 * exposes it as ScreenControllerInstance.
 */
using UnityEngine;
using SocketIO;

public class ScreenControllerFactory : IScreenControllerFactory
{
    public ScreenControllerFactory(SocketIOComponent socketIOComponent, FootballKing footballKingComponent)
    {
        ScreenControllerInstance = new ScreenController(socketIOComponent, footballKingComponent);
	}

	public IScreenController ScreenControllerInstance
    {
		get;
		private set;
	}
}
