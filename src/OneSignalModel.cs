/*
 * Handles OneSignal push registration and schedules reminder notifications through OneSignal's
 * REST endpoint. Register starts the SDK for the live or beta app; the SDK then calls
 * IdsAvailable, which stores the user id and raises REGISTER, and HandleNotification, which stores
 * each message and raises MESSAGE_RECEIVE. CreateLocalNotification(mono) runs at most once per day
 * of year: it deletes every notification id kept in LocalStorage, waits until that list is empty,
 * then schedules three new notifications and stores their ids for the next round.
 * currentConnectionType, set by Register, picks the app id and REST key for each request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OneSignalPush;
using System.IO;
using System.Net;
using System;
using System.Text;


public class OneSignalModel : IOneSignalModel {
    /// <summary>
    /// Written only by the PostNotification callbacks in CreateLocalNotification(), which log it.
    /// </summary>
    static string oneSignalDebugMessage;

    /// <summary>
    /// Set by Register. Most requests send the live app id and key when this is LIVE and the UAT
    /// ones otherwise, but createRESTLocalNotification builds a body only for LIVE or BETA.
    /// </summary>
    private NodeServer.ConnectionType currentConnectionType;

    private string GOOGLE_PROJECT_NO = "YOUR_GOOGLE_PROJECT_NUMBER";
    private string ONESIGNAL_API_LIVE = "YOUR_ONESIGNAL_APP_ID_LIVE";
    private string ONESIGNAL_API_UAT = "YOUR_ONESIGNAL_APP_ID_UAT";

    private string ONESIGNAL_REST_API_ALPHA = "YOUR_ONESIGNAL_REST_API_KEY_ALPHA";
    private string ONESIGNAL_REST_API_UAT = "YOUR_ONESIGNAL_REST_API_KEY_UAT";
    private string ONESIGNAL_REST_API_LIVE = "YOUR_ONESIGNAL_REST_API_KEY_LIVE";

    private string userID;
    private string pushToken;
    private string message;
    private Dictionary<string, object> additionalData;

    /// <summary>
    /// Delay in seconds added to createRESTLocalNotification's send_after time.
    /// </summary>
    private int LOCAL_NOTIFICATION_DELAY = 60;

    /// <summary>
    /// Kept so that a repeated CreateLocalNotification(mono) can stop the previous waiting
    /// coroutine before starting a new one.
    /// </summary>
    private Coroutine notificationRoutine;

    /// <summary>
    /// HandleNotification and IdsAvailable invoke this without checking for subscribers, so a
    /// handler must be attached before Register is called.
    /// </summary>
    public event EventHandler<OneSignalEventArgs> OneSignalEventHandler;

    public string UserID
    {
        get
        {
            return userID;
        }
    }

    public string PushToken
    {
        get
        {
            return pushToken;
        }
    }

    public string Message
    {
        get
        {
            return message;
        }
    }

    public Dictionary<string, object> AdditionalData
    {
        get
        {
            return additionalData;
        }
    }


    /// <summary>
    /// True maps to the live app id and records LIVE; false maps to the UAT app id and records
    /// BETA. Both use the same Google project number and then request the device ids, which arrive
    /// through IdsAvailable.
    /// </summary>
    public void Register(bool isLive)
    {
        if (isLive)
        {
            OneSignal.Init(ONESIGNAL_API_LIVE, GOOGLE_PROJECT_NO, HandleNotification);
            currentConnectionType = NodeServer.ConnectionType.LIVE;            
        }
        else
        {
            OneSignal.Init(ONESIGNAL_API_UAT, GOOGLE_PROJECT_NO, HandleNotification);
            currentConnectionType = NodeServer.ConnectionType.BETA;
        }

        OneSignal.GetIdsAvailable(IdsAvailable);
    }

	public void Register(NodeServer.ConnectionType ct)
	{
		// Only LIVE and BETA initialize the SDK. Any other value leaves the SDK and
		// currentConnectionType as they were but still requests ids.
		if(ct == NodeServer.ConnectionType.LIVE)
        {
            OneSignal.Init(ONESIGNAL_API_LIVE, GOOGLE_PROJECT_NO, HandleNotification);
            currentConnectionType = NodeServer.ConnectionType.LIVE;
        }
        else if (ct == NodeServer.ConnectionType.BETA)
        {
            OneSignal.Init(ONESIGNAL_API_UAT, GOOGLE_PROJECT_NO, HandleNotification);
            currentConnectionType = NodeServer.ConnectionType.BETA;
        }

        OneSignal.GetIdsAvailable(IdsAvailable);
    }

    /// <summary>
    /// Message and data are stored before the event is raised, so handlers read them through the
    /// Message and AdditionalData properties.
    /// </summary>
    private void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        this.message = message;
        this.additionalData = additionalData;

        OneSignalEventHandler(this, new OneSignalEventArgs(OneSignalEventArgs.EventTypes.MESSAGE_RECEIVE));
    }

    /// <summary>
    /// The ids are stored first and REGISTER is raised afterwards, so handlers can read UserID and
    /// PushToken.
    /// </summary>
    private void IdsAvailable(string userID, string pushToken)
    {
        this.userID = userID;
        this.pushToken = pushToken;

        OneSignalEventHandler(this, new OneSignalEventArgs(OneSignalEventArgs.EventTypes.REGISTER));
    }

    /// <summary>
    /// Synchronously deletes the single notification whose id is stored under LocalNotificationId,
    /// blocking until the server replies. The stored id is cleared only when the request succeeds,
    /// so a failed delete leaves it for a later attempt.
    /// </summary>
    private void cancelNotification()
    {
        string app_id = string.Empty;

        if (currentConnectionType == NodeServer.ConnectionType.LIVE)
        {
            app_id = ONESIGNAL_API_LIVE;
        }
        else
        {
            app_id = ONESIGNAL_API_UAT;
        }

        if (!string.IsNullOrEmpty(LocalStorage.GetData(LocalStorage.LocalNotificationId)))
        {
            var request = WebRequest.Create("https://onesignal.com/api/v1/notifications/" + LocalStorage.GetData(LocalStorage.LocalNotificationId) + "?app_id=" + app_id) as HttpWebRequest;

            request.KeepAlive = true;
            request.Method = "DELETE";
            request.ContentType = "application/json";

            if (currentConnectionType == NodeServer.ConnectionType.LIVE)
            {
                // The REST key is sent as a Basic authorization value, chosen by the same LIVE
                // test as the app id.
                request.Headers.Add("Authorization", "Basic " + ONESIGNAL_REST_API_LIVE);
            }
            else
            {
                request.Headers.Add("Authorization", "Basic " + ONESIGNAL_REST_API_UAT);
            }

            string responseContent = null;

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        responseContent = reader.ReadToEnd();
                    }
                }

                LocalStorage.SetData(LocalStorage.LocalNotificationId, string.Empty);

            }
            catch (WebException ex)
            {
                // Only WebException is caught here; the stored id is logged and left in place.
                Debug.Log("CancelNotification:" + LocalStorage.GetData(LocalStorage.LocalNotificationId));
                Debug.Log("CancelNotification:" + ex.Message);
                // ex.Response is null when no reply arrived, such as a timeout; then there is no
                // body to log.
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        Debug.Log("CancelNotification:" + reader.ReadToEnd());
                    }
                }
            }
        }

    }

    /// <summary>
    /// Cancels the previously stored notification and posts a new one for userID, timed
    /// LOCAL_NOTIFICATION_DELAY seconds from now. The id the server returns is stored under
    /// LocalNotificationId, replacing the one just cancelled.
    /// </summary>
    private void createRESTLocalNotification()
    {
        try
        {
            // cancelNotification catches its own WebException, so a failed cancel does not stop
            // the new post.
            cancelNotification();

            var request = WebRequest.Create("https://onesignal.com/api/v1/notifications") as HttpWebRequest;

            request.KeepAlive = true;
            request.Method = "POST";
            request.ContentType = "application/json";

            byte[] byteArray=null;

            if (currentConnectionType == NodeServer.ConnectionType.LIVE)
            {
                request.Headers.Add("authorization", "Basic " + ONESIGNAL_REST_API_LIVE);
                // The JSON body is built by string concatenation. send_after is the current UTC
                // time plus 60 seconds, written with the "U" full date/time pattern of the current
                // culture.
                byteArray = System.Text.Encoding.UTF8.GetBytes("{"
                                    + "\"app_id\": \"" + ONESIGNAL_API_LIVE + "\","

                                    + "\"contents\": {\"en\": \"" + "This is a message from AskFootball App" + "\"},"
                                    + "\"send_after\" : \"" + System.DateTime.Now.ToUniversalTime().AddSeconds(LOCAL_NOTIFICATION_DELAY).ToString("U") + "\","
                                    + "\"include_player_ids\": [\"" + userID + "\"]}");
            }
            else if (currentConnectionType == NodeServer.ConnectionType.BETA)
            {
                request.Headers.Add("authorization", "Basic " + ONESIGNAL_REST_API_UAT);
                byteArray = System.Text.Encoding.UTF8.GetBytes("{"
                                   + "\"app_id\": \"" + ONESIGNAL_API_UAT + "\","

                                   + "\"contents\": {\"en\": \"" + "This is a message from AskFootball App" + "\"},"
                                   + "\"send_after\" : \"" + System.DateTime.Now.ToUniversalTime().AddSeconds(LOCAL_NOTIFICATION_DELAY).ToString("U") + "\","
                                   + "\"include_player_ids\": [\"" + userID + "\"]}");
            }


            string responseContent = null;

            // The body must be written before GetResponse, which sends the request and waits for
            // the reply.
            using (var writer = request.GetRequestStream())
            {
                writer.Write(byteArray, 0, byteArray.Length);
            }

            using (var response = request.GetResponse() as HttpWebResponse)
            {
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    responseContent = reader.ReadToEnd();
                }
            }

            Dictionary<string, object> dict = OneSignalPush.MiniJSON.Json.Deserialize(responseContent) as Dictionary<string, object>;

            object notificationId;

            // This id names the scheduled notification; its string form is what a later
            // cancelNotification puts in the DELETE path.
            dict.TryGetValue("id", out notificationId);

            LocalStorage.SetData(LocalStorage.LocalNotificationId, notificationId.ToString());

        }
        catch (WebException ex)
        {
            Debug.Log("WebException: " + ex.Message);
            // ex.Response is null when no reply arrived; then there is no body to log.
            if (ex.Response != null)
            {
                using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                {
                    Debug.Log(reader.ReadToEnd());
                }
            }
        }

    }

    /// <summary>
    /// Starts one delete coroutine per comma-separated stored id, so "a,b" starts two. Each
    /// coroutine removes its own id from the list only if its delete succeeds.
    /// </summary>
    private void cancelNotification(MonoBehaviour mono)
    {
        string localNotificationIdList = LocalStorage.GetData(LocalStorage.LocalNotificationIdList);

        if (localNotificationIdList != null)
        {
            // LocalStorage reads an empty stored string as null, so an emptied list starts no cancel.
            string[] notificationIdArray = localNotificationIdList.Split(',');
            for (int i = 0; i < notificationIdArray.Length; i++)
            {
                mono.StartCoroutine(cancelNotificationEnumerator(notificationIdArray[i]));
            }
        }
    }

    public void CreateLocalNotification(MonoBehaviour mono)
    {
        // Runs only when no day is stored or the stored day of year differs from today's. A stored
        // "45" on day 45 skips the whole routine, while on day 46 it cancels and reschedules.
        if (LocalStorage.GetData(LocalStorage.DayOfYear) == null || int.Parse(LocalStorage.GetData(LocalStorage.DayOfYear)) != System.DateTime.Now.DayOfYear)
        {
            cancelNotification(mono);

            //refresh if already called //
            if (notificationRoutine != null)
            {
                mono.StopCoroutine(notificationRoutine);
            }

            // The cancel coroutines started above run alongside this one, which waits for their
            // results.
            notificationRoutine = mono.StartCoroutine(checkNotificationEnumerator(mono));
        }
    }

    /// <summary>
    /// Polls once a second until every stored id has been deleted, so new notifications are created
    /// only after the old ones are gone. A delete that keeps failing leaves its id in the list, and
    /// the loop keeps polling.
    /// </summary>
    private IEnumerator checkNotificationEnumerator(MonoBehaviour mono)
    {
        // LocalStorage reads an empty stored string as null, so the loop ends once every id is
        // removed.
        while (getNotificationIdList().Count > 0)
        {
            yield return new WaitForSeconds(1f);
        }
        // Today's day is recorded before scheduling, so another call on the same day does nothing,
        // even if userID was null and nothing was sent.
        LocalStorage.SetData(LocalStorage.DayOfYear, System.DateTime.Now.DayOfYear.ToString());
        createOneSignalNotification(mono, 3);
    }

    private void createOneSignalNotification(MonoBehaviour mono, int count)
    {
        Debug.Log("createOneSignalNotification: " + userID);

        if (userID != null)
        {
            // Delays start at 4 days (345600 s), and each pass adds 14 days (1209600 s), so a
            // count of 3 gives 4, 18 and 32 days.
            int triggeredTime = 4 * 24 * 60 * 60;
            string notificationMsg = "We are ready to play, how about you?";

            for (int i = 0; i < count; i++)
            {
                string app_id = string.Empty;

                WWWForm form = new WWWForm();
                // Content-Type is set through the indexer, which overwrites any existing entry,
                // while Authorization is added.
                Dictionary<string, string> dict = form.headers;

                dict["Content-Type"] = "application/json";

                if (currentConnectionType == NodeServer.ConnectionType.LIVE)
                {
                    app_id = ONESIGNAL_API_LIVE;
                    dict.Add("Authorization", "Basic " + ONESIGNAL_REST_API_LIVE);
                }
                else
                {
                    app_id = ONESIGNAL_API_UAT;
                    dict.Add("Authorization", "Basic " + ONESIGNAL_REST_API_UAT);
                }

                byte[] postData = System.Text.Encoding.UTF8.GetBytes("{"
                                   + "\"app_id\": \"" + app_id + "\","
                                   + "\"contents\": {\"en\": \"" + notificationMsg + "\"},"

                                   + "\"send_after\" : \"" + System.DateTime.Now.ToUniversalTime().AddSeconds(triggeredTime).ToString("U") + "\","
                                   + "\"include_player_ids\": [\"" + userID + "\"]}");

                // Passing post data makes WWW send a POST. The request starts at construction, and
                // the coroutine below waits for it.
                WWW www = new WWW("https://onesignal.com/api/v1/notifications", postData, dict);

                mono.StartCoroutine(createLocalNotificationEnumerator(www));

                triggeredTime = triggeredTime + (14 * 24 * 60 * 60);
                // Only the first notification uses the opening message; the second and third use
                // this one.
                notificationMsg = "You have been missing lately, teams are looking for you";
            }
        }
    }

    /// <summary>
    /// Yields one frame at a time until the POST finishes, then stores the id from the JSON reply.
    /// A reply that does not parse to an object or lacks an id adds nothing.
    /// </summary>
    private IEnumerator createLocalNotificationEnumerator(WWW www)
    {
        Debug.Log("createLocalNotificationEnumerator: " + www.url);
        while (!www.isDone)
        {
            yield return null;
        }

        Dictionary<string, object> dict = OneSignalPush.MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;

        object notificationId;

        if (dict != null && dict.TryGetValue("id", out notificationId) && notificationId != null)
        {
            addNotificationId(notificationId.ToString());
        }
    }

    /// <summary>
    /// Sends an HTTP DELETE for one id, with the app id in the query and the matching REST key. It
    /// waits frame by frame and removes the id from the stored list only when the request reports
    /// no error.
    /// </summary>
    private IEnumerator cancelNotificationEnumerator(string notificationId)
    {
        string app_id = string.Empty;

        if (currentConnectionType == NodeServer.ConnectionType.LIVE)
        {
            app_id = ONESIGNAL_API_LIVE;
        }
        else
        {
            app_id = ONESIGNAL_API_UAT;
        }

        UnityEngine.Experimental.Networking.UnityWebRequest www = UnityEngine.Experimental.Networking.UnityWebRequest.Delete("https://onesignal.com/api/v1/notifications/" + notificationId + "?app_id=" + app_id);

        if (currentConnectionType == NodeServer.ConnectionType.LIVE)
        {
            www.SetRequestHeader("Authorization", "Basic " + ONESIGNAL_REST_API_LIVE);
        }
        else
        {
            www.SetRequestHeader("Authorization", "Basic " + ONESIGNAL_REST_API_UAT);
        }

        www.Send();
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.isError)
        {
            Debug.Log("cancelNotificationEnumerator failure: " + www.error);
        }
        else
        {
            Debug.Log("cancelNotificationEnumerator success: " + string.Join(",", getNotificationIdList().ToArray()));
            removeNotificationId(notificationId);
            Debug.Log("cancelNotificationEnumerator success remove: " + string.Join(",", getNotificationIdList().ToArray()));
        }
    }

    /// <summary>
    /// Splits the comma-separated stored string, so "a,b" gives ["a", "b"]. With nothing stored it
    /// returns an empty list, never null.
    /// </summary>
    private List<string> getNotificationIdList()
    {
        string localNotificationIdList = LocalStorage.GetData(LocalStorage.LocalNotificationIdList);

        if (localNotificationIdList != null)
        {
            // Never "": LocalStorage reads an empty stored string as null.
            return new List<string>(localNotificationIdList.Split(','));
        }

        return new List<string>();
    }


    /// <summary>
    /// Reads and rewrites the whole stored string. Coroutines run on Unity's main thread and this
    /// method does not yield, so one caller's update finishes before another starts.
    /// </summary>
    private void addNotificationId(string notificationId)
    {
        List<string> notificationIdList = getNotificationIdList();

        notificationIdList.Add(notificationId);

        LocalStorage.SetData(LocalStorage.LocalNotificationIdList, string.Join(",", notificationIdList.ToArray()));
    }

    /// <summary>
    /// Removes only the first matching id, so "a,b,a" minus "a" gives "b,a". An id not in the list
    /// leaves storage untouched.
    /// </summary>
    private void removeNotificationId(string notificationId)
    {
        List<string> notificationIdList = getNotificationIdList();

        if (notificationIdList != null)
        {
            int targetIndex = notificationIdList.FindIndex(delegate(string id)
            {
                return id == notificationId;
            });

            if (targetIndex > -1)
            {
                notificationIdList.RemoveAt(targetIndex);

                LocalStorage.SetData(LocalStorage.LocalNotificationIdList, string.Join(",", notificationIdList.ToArray()));
            }
        }
    }

    /// <summary>
    /// Schedules one notification through the SDK's PostNotification instead of raw HTTP. Shown
    /// notifications are cleared first, then one is sent to userID about 30 seconds from now, and
    /// the outcome is only logged.
    /// </summary>
    public void CreateLocalNotification()
    {
        OneSignal.ClearOneSignalNotifications();

        var notification = new Dictionary<string, object>();
        notification["contents"] = new Dictionary<string, string>() { { "en", "This is a message from AskFootball App" } };
        // Target play IDs as list.
        notification["include_player_ids"] = new List<string>() { userID };
        // Uses the same "U" formatted UTC time as the REST bodies, 30 seconds ahead.
        notification["send_after"] = System.DateTime.Now.ToUniversalTime().AddSeconds(30).ToString("U");

        OneSignal.PostNotification(notification,
            delegate (Dictionary<string, object> responseSuccess)
            {
                Debug.Log(responseSuccess.Keys);
                oneSignalDebugMessage = "Notification posted successful! Delayed by about 30 secounds to give you time to press the home button to see a notification vs an in-app alert.\n" + OneSignalPush.MiniJSON.Json.Serialize(responseSuccess);
                Debug.Log(oneSignalDebugMessage);
            },
            delegate (Dictionary<string, object> responseFailure)
            {
                Debug.Log(responseFailure.Keys);
                oneSignalDebugMessage = "Notification failed to post:\n" + OneSignalPush.MiniJSON.Json.Serialize(responseFailure);
                Debug.Log(oneSignalDebugMessage);
            }
        );
    }
}
