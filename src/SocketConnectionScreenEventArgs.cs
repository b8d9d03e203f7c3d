/*
 * Carries one request from the socket console. Each constructor records the request's enum in
 * RequestType and sets only the matching one of SocketType, AccountType or MatchType, so receivers
 * check RequestType first; Data may be null.
 */
using System;
using SocketIO;

public class SocketConnectionScreenEventArgs : EventArgs
{
	public SocketConnectionScreenEventArgs(HTSocketModel.HTSocketRequestType _type, JSONObject _data)
	{		
		RequestType = typeof(HTSocketModel.HTSocketRequestType);
		SocketType = _type;
		Data = _data;
	}

    public SocketConnectionScreenEventArgs(NodeServer.AccountRequest _type, JSONObject _data)
    {
        RequestType = typeof(NodeServer.AccountRequest);
        AccountType = _type;
        Data = _data;
    }
	public SocketConnectionScreenEventArgs(NodeServer.MatchRequest _type, JSONObject _data)
	{
		RequestType = typeof(NodeServer.MatchRequest);
		MatchType = _type;
		Data = _data;
	}
	
	/// <summary>
	///   Public Variables
	/// </summary>
	public Type RequestType{get;private set;}
	public HTSocketModel.HTSocketRequestType SocketType{get;private set;}
	public NodeServer.AccountRequest AccountType{get;private set;}
	public NodeServer.MatchRequest MatchType{get;private set;}
	public JSONObject Data{get;private set;}

}
