/*
 * Wraps a raw JSON payload with either the request type it is sent as or the response type it
 * arrived as; only the member matching the constructor used is set, and the other keeps its enum
 * default.
 */
using System;

/// <summary>
/// Match model event arguments.
/// </summary>
public class MatchModelSocketEventArgs : EventArgs
{
	public MatchModelSocketEventArgs(NodeServer.MatchRequest mrt, JSONObject _data)
	{
		RequestType = mrt;
		Data = _data;
	}

	public MatchModelSocketEventArgs(NodeServer.MatchResponse mrt, JSONObject _data)
	{
		ResponseType = mrt;
		Data = _data;
	}

	public NodeServer.MatchRequest RequestType{ get; private set; }

	public NodeServer.MatchResponse ResponseType{ get; private set; }

	public JSONObject Data{ get; private set; }
}
