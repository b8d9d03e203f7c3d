/*
 * Tells OneSignalModel's subscribers which kind of push event just occurred.
 */
using System;
using UnityEngine;

public class OneSignalEventArgs : EventArgs {

	public enum EventTypes
	{
		NONE,
		REGISTER,
		MESSAGE_RECEIVE
	}

    public OneSignalEventArgs(EventTypes type)
	{
        Type = type;
	}

    public EventTypes Type{ get; private set; }
}
