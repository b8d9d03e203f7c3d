/*
 * Tracks the connection state of a SocketIOComponent. The constructor routes five lifecycle events
 * to connectionHandler. That handler skips an event that repeats the previous one, updates
 * isConnected, and raises HTSocketModelEventHandler for connect, disconnect and recognized server
 * errors. Request starts or ends connections. Error codes are parsed into GameErrorType.
 */
using UnityEngine;
using SocketIO;

public class HTSocketModel:IHTSocketModel
{
	public enum HTSocketRequestType
	{
		none,
		open,
		close,
		error,
		connect,
		disconnect
	}
	

	public enum DailyLoginEvent
	{
		get_reward,
		claim_reward
	}

	enum DailyLoginEventResponse
	{
		reward,
		reward_claimed
	}

	/// <summary>
	/// Enum.Parse accepts names and numeric strings, so "3" maps to NO_OAUTH_FOUND, which matches
	/// the numbers in the comments because NONE is 0.
	/// </summary>
	public enum GameErrorType
	{
		NONE,
		UNKNOWN_ERROR, // 1
		DEVICE_NOT_LOGIN, // 2
		NO_OAUTH_FOUND, // 3
		INVALID_DEVICE_ID,  // 4
		USER_ACCOUNT_TERMINATED, // 5
		INVALID_USER_ACCOUNT, // 6
		MATCH_NOT_FOUND, // 7
		MATCH_CANNOT_ATTACK, // 8
		MATCH_EXPIRED, // 9
		NOT_ENOUGH_COIN, // 10
		NOT_ENOUGH_CASH, // 11
		TOURNAMENT_NOT_FOUND, // 12
		TOURNAMENT_ENROLMENT_NOT_STARTED, // 13
		TOURNAMENT_ENROLMENT_ENDED, // 14
		TOURNAMENT_LEVEL_TOO_LOW, // 15
		NUDGE_SELF, // 16
		USER_NO_LEVEL, // 17
		INCOMPLETE_INFORMATION,	//	18
		LOGGED_IN_TO_ANOTHER_DEVICE,	// 	19
		ALREADY_LOGGED_IN, // 20
	}

	/// <summary>
	/// The empty delegate lets the event be raised with no subscribers.
	/// </summary>
	public event System.EventHandler<HTSocketModelEventArgs> HTSocketModelEventHandler = delegate
	{
	};
	
	private SocketIOComponent socket;
	
	/// <summary>
	/// Null until a connect, close or error decides it; IsConnected reports null as false.
	/// </summary>
	private bool? isConnected = null;
	
	/// <summary>
	/// Starts at none, so the first event of any other kind is always handled.
	/// </summary>
	private HTSocketRequestType currentRequest;
	
	public HTSocketModel(SocketIOComponent _socket)
	{
		socket = _socket;
		socket.On(HTSocketRequestType.open.ToString(), connectionHandler);
		socket.On(HTSocketRequestType.close.ToString(), connectionHandler);
		socket.On(HTSocketRequestType.error.ToString(), connectionHandler);
		socket.On(HTSocketRequestType.connect.ToString(), connectionHandler);
		socket.On(HTSocketRequestType.disconnect.ToString(), connectionHandler);
	}
	
	/// <summary>
	/// A code that fails to parse is logged and gives NONE, which callers read as an unrecognized
	/// error.
	/// </summary>
	public GameErrorType GetConnectionErrorType(string _code)
	{
		try
		{
			return (GameErrorType)System.Enum.Parse(typeof(GameErrorType), _code);
		}
		catch (System.Exception e)
		{
			Debug.Log("GameErrorType Exception: " + e.Message);
			return GameErrorType.NONE;
		}
	}

	public SocketIOComponent Socket
	{
		get { return socket; }
	}

	public bool IsConnected
	{
		get
		{
			if (isConnected.HasValue)
			{
				return isConnected.Value;
			}
			return false;
		}

		set { isConnected = value; }
	}
	
	public void Request(HTSocketRequestType e)
	{
		// A connect or disconnect request is acted on only while the socket reports itself
		// connected; otherwise any request but disconnect only starts a connection.
		if (socket.IsConnected)
		{
			switch (e)
			{
				case HTSocketRequestType.connect:
					socket.Connect();
					isConnected = true;
					break;
				case HTSocketRequestType.disconnect:
					isConnected = false;
					socket.Close();
					HTSocketModelEventHandler(this,
						new HTSocketModelEventArgs(HTSocketRequestType.disconnect));
					break;
			}
		}
		else if (e != HTSocketRequestType.disconnect)
		{
			socket.Connect();
		}
	}
	
	/// <summary>
	/// e.name matches the enum names because the handlers were registered with ToString of the same
	/// values.
	/// </summary>
	private void connectionHandler(SocketIOEvent e)
	{
		try
		{
			HTSocketRequestType type = (HTSocketRequestType)System.Enum.Parse(typeof(HTSocketRequestType), e.name);

			GenericExtension.Log("[HTSocketModel] connectionHandler", e.ToString());

			// Two consecutive identical events are handled once; for example, a second disconnect
			// raises no second event.
			if (currentRequest != type)
			{
				currentRequest = type;
				
				switch (type)
				{
					case HTSocketRequestType.connect:
						isConnected = true;
						HTSocketModelEventHandler(this, new HTSocketModelEventArgs(HTSocketRequestType.connect));
						break;
					case HTSocketRequestType.open:
						break;
					case HTSocketRequestType.disconnect:
						HTSocketModelEventHandler(this,
							new HTSocketModelEventArgs(HTSocketRequestType.disconnect));
						break;
					case HTSocketRequestType.error:

						// Cleared so the next error is handled even if it repeats this one.
						currentRequest = HTSocketRequestType.none;

						string code = string.Empty;
						// "code" is preferred over "status"; only the field's string value is
						// read.
						if (e.data.HasField("code"))
						{
							code = e.data.GetField("code").str;
						}
						else if(e.data.HasField("status"))
						{
							code = e.data.GetField("status").str;
						}

						if (code != string.Empty)
						{
							GameErrorType errorType = GetConnectionErrorType(code);

							// An error with no recognized code is treated as a lost connection and
							// raises no event.
							if (errorType == GameErrorType.NONE)
							{
								isConnected = false;
							}
							else
							{
								HTSocketModelEventHandler(this,
									new HTSocketModelEventArgs(HTSocketRequestType.error, errorType));
							}
						}
						else
						{
							isConnected = false;
						}
						break;
					case HTSocketRequestType.close:
						isConnected = false;
						break;
				}
			}
		}
		catch (System.Exception exception)
		{
			// Failures, such as an event name that fails to parse, are logged and not rethrown.
			Debug.LogError(string.Format("connectionHandler failure {0}", exception.StackTrace));
		}
	}
}

public class HTSocketModelEventArgs : System.EventArgs
{
	public HTSocketModelEventArgs(HTSocketModel.HTSocketRequestType _type, JSONObject _data)
	{
		SocketRequestType = _type;
		Data = _data;
	}

	public HTSocketModelEventArgs(HTSocketModel.HTSocketRequestType _type)
	{
		SocketRequestType = _type;
	}

	/// <summary>
	/// ErrorType is set only by this constructor; Data only by the first one.
	/// </summary>
	public HTSocketModelEventArgs(HTSocketModel.HTSocketRequestType _type, HTSocketModel.GameErrorType _errorType)
	{
		SocketRequestType = _type;
		ErrorType = _errorType;
	}

	public HTSocketModel.HTSocketRequestType SocketRequestType { get; private set; }
	
	public HTSocketModel.GameErrorType ErrorType { get; private set; }

	public JSONObject Data { get; private set; }
}
