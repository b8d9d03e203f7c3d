using System;
using UnityEngine;

/// <summary>
/// Push notifications: registration, ids and local notifications.
/// </summary>
public interface IOneSignalModel
{
	event EventHandler<OneSignalEventArgs> OneSignalEventHandler;

	string UserID { get; }
	string PushToken { get; }

	void Register(bool isLive);
	void CreateLocalNotification(MonoBehaviour mono);
}
