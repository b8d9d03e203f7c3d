/*
 * Socket test screen: one event out, write-only device, user, quiz and match, connect/disconnect
 * notices and Trace.
 */
using System;

/// <summary>
/// The socket test screen.
/// </summary>
public interface ISocketConnectionScreen
{
	event EventHandler<SocketConnectionScreenEventArgs> OnSocketConnectionScreenEvent;

	HTDevice Device { set; }
	HTUser User { set; }
	HTQuiz Quiz { set; }
	HTMatch FriendlyMatch { set; }

	void OnSocketConnect();
	void OnSocketDisconnect();
	void Trace(string _data);
}
