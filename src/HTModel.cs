/*
 * Base for models that talk to the server over a socket. It holds the socket and request tables
 * and gives helpers that read a JSONObject field as a string or an int. RequestData pairs a
 * request kind with its expected response kind and a handler, for either account or match traffic.
 */
using SocketIO;
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class HTModel
{
	#region member field

	protected SocketIOComponent socket;
	
	protected RequestData[] requestDatas;
	
	protected List<RequestData> requestList;
	
	#endregion

	public HTModel (){
	}

	/// <summary>
	/// String fields are returned as their raw value and other kinds as serialized JSON text; a
	/// missing field gives null.
	/// </summary>
	protected string getJsonObjectString(JSONObject js, string field)
	{
		if (js.HasField(field))
		{
			if (js.GetField(field).IsString)
			{
				return js.GetField(field).str;
			}
			else
			{
				return js.GetField(field).ToString ();
			}
		}
		
		return null;
	}

	/// <summary>
	/// String fields go through Int32.Parse, which throws on non-numeric text; numeric fields are
	/// cast, so 3.9 becomes 3. A missing field gives -1.
	/// </summary>
	protected int getJSONObjectInt(JSONObject js, string field)
	{
		if (js.HasField(field))
		{
			if (js.GetField(field).IsString)
			{
				return System.Int32.Parse (js.GetField(field).str);
			}
			else
			{
				return (int)js.GetField (field).n;
			}
		}

		return -1;
	}
}

/// <summary>
/// Each instance holds either an account pair or a match pair; the other pair keeps its enum
/// defaults.
/// </summary>
public class RequestData
{
	public RequestData(bool duplicate, NodeServer.AccountRequest rs, NodeServer.AccountResponse rp, Action<SocketIOEvent> handler)
	{
		canDuplicate = duplicate;
		AccountRequest = rs;
		AccountResponse = rp;
		SocketIOEventHandler = handler;
	}

	public RequestData(bool duplicate, NodeServer.MatchRequest rs, NodeServer.MatchResponse rp, Action<SocketIOEvent> handler)
	{
		canDuplicate = duplicate;
		MatchRequest = rs;
		MatchResponse = rp;
		SocketIOEventHandler = handler;
	}
	
	public bool canDuplicate { get; private set; }

	public NodeServer.AccountRequest AccountRequest { get; private set; }
	
	public NodeServer.AccountResponse AccountResponse { get; private set; }
	
	public NodeServer.MatchRequest MatchRequest { get; private set; }

	public NodeServer.MatchResponse MatchResponse { get; private set; }

	public Action<SocketIOEvent> SocketIOEventHandler { get; private set; }

	/// <summary>
	/// The only property that can be changed after construction.
	/// </summary>
	public bool IgnoreResponse { get; set; }
}
