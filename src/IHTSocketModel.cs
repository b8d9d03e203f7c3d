using System;
using SocketIO;

/// <summary>
/// The socket connection to the game server.
/// </summary>
public interface IHTSocketModel
{
	event EventHandler<HTSocketModelEventArgs> HTSocketModelEventHandler;

	SocketIOComponent Socket { get; }
	bool IsConnected { get; set; }

	void Request(HTSocketModel.HTSocketRequestType e);
}
