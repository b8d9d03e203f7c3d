// Stand-in for the Google Analytics for Unity plugin's GoogleAnalyticsV4: records screens and events in the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string bundleVersion;

	public void LogScreen(string title)
	{
		Debug.Log("GA screen: " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("GA event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
