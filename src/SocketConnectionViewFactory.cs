/*
 * Creates no screen of its own: it exposes the connection screen passed in as View.
 */
using UnityEngine;

public class SocketConnectionViewFactory : ISocketConnectionViewFactory
{
    public SocketConnectionViewFactory(ISocketConnectionScreen _view)
    {
        View = _view;
    }

    public ISocketConnectionScreen View{
		get;
		private set;
	}
}
