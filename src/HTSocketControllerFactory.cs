/*
 * Builds one SocketController from the socket model and the connection screen, and exposes it as
 * SocketController.
 */
using UnityEngine;

public class HTSocketControllerFactory
{
    public HTSocketControllerFactory(IHTSocketModel socketModel, ISocketConnectionScreen _view)
    {
		SocketController = new SocketController(socketModel, _view);
	}

	public ISocketController SocketController {
		get;
		private set;
	}
}
