/*
 * Polls the OneSignal notifications REST endpoint page by page and logs the player IDs each
 * notification targets. A coroutine started in Start sends a request with a Basic authorization
 * header, waits for it, parses the reply with MiniJSON, advances offset by the notifications read
 * and then starts itself again. generateJSON appends text to a file and sits apart from that path.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

using OneSignalPush.MiniJSON;

public class OnesignalComponent : MonoBehaviour {

	/// <summary>
	/// It only grows, by the count of each page read.
	/// </summary>
	private int offset = 0;

	#region Constants

	// API Key
	string ONESIGNAL_API_LIVE = "YOUR_ONESIGNAL_APP_ID_LIVE";
	string ONESIGNAL_API_UAT = "YOUR_ONESIGNAL_APP_ID_UAT";

	// Rest API
	string ONESIGNAL_REST_API_ALPHA = "YOUR_ONESIGNAL_REST_API_KEY_ALPHA";
	string ONESIGNAL_REST_API_UAT = "YOUR_ONESIGNAL_REST_API_KEY_UAT";
	string ONESIGNAL_REST_API_LIVE = "YOUR_ONESIGNAL_REST_API_KEY_LIVE";

	// Player ID
	string playerId = "YOUR_ONESIGNAL_PLAYER_ID";

	string message1 = "We are ready to play, how about you?";
	string message2 = "You have been missing lately, teams are looking for you";

	#endregion

	#region Use Case
	
	void Start () 
	{
		StartCoroutine(getNotifications());
	}
	
	#endregion

	#region Private Method

	private IEnumerator getNotifications()
	{
		// Page size; a full page moves offset on by 50.
		int limit = 50;

		WWWForm form = new WWWForm();
		
		var header = form.headers;
		
		header["Content-Type"] = "application/json";
		header.Add("Authorization", "Basic " + ONESIGNAL_REST_API_UAT);

		// offset moves past the notifications read, so each page starts where the last one ended.
		WWW www = new WWW("https://onesignal.com/api/v1/notifications?app_id=" + ONESIGNAL_API_UAT + "&limit=" + limit + "&offset=" + offset, null, header);
		
		while(!www.isDone)
		{
			yield return null;
		}
		
		// An error body that is no JSON object reads as an empty reply.
		var dict = Json.Deserialize(www.text) as Dictionary<string, object> ?? new Dictionary<string, object>();

		object notifications;

		// A reply without a notifications key leaves it null, which logs as such.
		dict.TryGetValue("notifications", out notifications);

		Debug.Log(notifications);

		if( notifications is List<object> )
		{
			List<object> notificationArray = (List<object>)notifications;

			foreach( Dictionary<string, object> notification in notificationArray)
			{
				object includedPlayers;

				notification.TryGetValue("include_player_ids", out includedPlayers);

				if( includedPlayers != null )
				{
					// The loop variable hides the playerId field of the same name.
					foreach(string playerId in (List<object>)includedPlayers )
					{
						Debug.Log(playerId);
					}
				}
			}
		}

		// A reply with no notification list adds nothing, so the next request asks for the same
		// page again.
		offset += notifications is List<object> ? ((List<object>)notifications).Count : 0;

		// The next run starts right after this reply is handled.
		StartCoroutine (getNotifications ());
	}

	#endregion

	#region Testing Only
	
	private	void generateJSON(string text)
	{
		string folderPath = Path.GetFullPath (".")+"/Build/";
		
		// An empty string writes nothing; otherwise the text is appended as one line and write
		// errors are logged.
		if(text != string.Empty)
		{
			using (StreamWriter outputFile = new StreamWriter(folderPath+"/onesignal.json", true)) 
			{
				try
				{
					outputFile.WriteLine("{0}", text);
				}
				catch (Exception e)
				{
					string errMsg = " \n" + e.ToString();
					Debug.LogError(errMsg);
				}
			}
		}
	}
	#endregion
}
