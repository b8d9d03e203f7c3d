/// <summary>
/// Relays between the connection screen and the socket model. A screen event whose RequestType is
/// the socket request enum is passed on as a socket request, and connect or disconnect responses
/// from the model are reported back to the screen. Both subscriptions are made in the constructor
/// and are not removed in this class.
/// </summary>
public class SocketController : ISocketController
{
	/*
	 * Model reference
	 */
	private readonly IHTSocketModel socketModel;

	/*
	 * View reference
	 */
	private readonly ISocketConnectionScreen socketConnectionView;

	/*
	 * Constructor	
	 */
	public SocketController(IHTSocketModel _socket, ISocketConnectionScreen _view)
	{
		this.socketModel = _socket;
		this.socketConnectionView = _view;
		
		/*
		 * Connection screen events
		 */
		this.socketConnectionView.OnSocketConnectionScreenEvent += onSocketConnectionScreenRequest;
		
		/*
		 * Connection Model events
		 */
		this.socketModel.HTSocketModelEventHandler += onSocketResponse;
	}

	/*
	 * Screen requests
	 */
	private void onSocketConnectionScreenRequest(object _sender, SocketConnectionScreenEventArgs e)
	{
		if (e.RequestType == typeof(HTSocketModel.HTSocketRequestType))
		{
			this.socketModel.Request(e.SocketType);
		}
	}

	/*
	 * Model responses
	 */
	private void onSocketResponse(object _sender, HTSocketModelEventArgs e)
	{
		switch (e.SocketRequestType)
		{
			case HTSocketModel.HTSocketRequestType.connect :
				this.socketConnectionView.OnSocketConnect();
				break;

			case HTSocketModel.HTSocketRequestType.disconnect :
				this.socketConnectionView.OnSocketDisconnect();
				break;
		}		
	}

}
