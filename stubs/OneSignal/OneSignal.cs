// Stand-in for the OneSignal push SDK (old static API): a generated player id and push token; notifications are posted to GAME_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using OneSignalPush.MiniJSON;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public delegate void IdsAvailable(string playerID, string pushToken);
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

	static string appId;
	static string playerId;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationReceivedDelegate = null)
	{
		// googleProjectNumber and the notification delegate are ignored, so no push ever reaches
		// the app, whereas the SDK calls that delegate when a notification arrives.
		OneSignal.appId = appId;
		UnityEngine.Debug.Log("OneSignal: Init " + appId);
	}

	/// <summary>Calls back at once with this install's player id (kept in persistentDataPath) and a push token.</summary>
	public static void GetIdsAvailable(IdsAvailable inIdsAvailableDelegate)
	{
		if (playerId == null)
		{
			string file = Path.Combine(UnityEngine.Application.persistentDataPath, "onesignal_player_id");
			playerId = File.Exists(file) ? File.ReadAllText(file).Trim() : null;
			if (string.IsNullOrEmpty(playerId))
			{
				playerId = Guid.NewGuid().ToString();
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, playerId);
			}
		}
		inIdsAvailableDelegate(playerId, "push-token-" + playerId);
	}

	/// <summary>Posts the notification (with app_id) to GAME_SERVER/api/v1/notifications and calls back at once with the reply.</summary>
	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
	{
		Dictionary<string, object> body = new Dictionary<string, object>(data);
		if (!body.ContainsKey("app_id")) body["app_id"] = appId;
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(server)) server = "http://127.0.0.1:4567";
		Dictionary<string, object> reply;
		bool ok;
		try
		{
			using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
			{
				// Blocks the caller for up to five seconds; the SDK sends asynchronously.
				HttpResponseMessage r = http.PostAsync(server.TrimEnd('/') + "/api/v1/notifications", new StringContent(Json.Serialize(body), Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
				reply = Json.Deserialize(r.Content.ReadAsStringAsync().GetAwaiter().GetResult()) as Dictionary<string, object> ?? new Dictionary<string, object>();
				ok = r.IsSuccessStatusCode && !reply.ContainsKey("errors");
			}
		}
		catch (Exception e)
		{
			reply = new Dictionary<string, object> { { "errors", new List<object> { e.Message } } };
			ok = false;
		}
		if (ok)
		{
			if (onSuccess != null) onSuccess(reply);
		}
		else if (onFailure != null)
		{
			onFailure(reply);
		}
	}

	public static void ClearOneSignalNotifications()
	{
		// Only logs; the SDK removes the app's notifications from the tray.
		UnityEngine.Debug.Log("OneSignal: notifications cleared");
	}
}
