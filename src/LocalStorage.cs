/*
 * Holds the key names for values kept on the device, plus static helpers that read and write
 * string values through PreviewLabs.PlayerPrefs. Reads treat a missing key and an empty stored
 * string the same way. Each write is flushed at once.
 */
using System;
using PreviewLabs;

public class LocalStorage {
    public static string Locale = "countryCode";
	public static string AdministrativeAreaLevel = "administrativeAreaLevel";
    public static string Latitude = "latitude";
    public static string Longitude = "longitude";
    public static string LocalNotificationId = "localNotificationId";
    public static string LocalNotificationIdList = "localNotificationIdList";
    public static string ViewedTutorial = "viewed_tutorial";
    public static string DayOfYear = "DayOfYear";
    
    /// <summary>
    /// Returns null both when the key is missing and when its stored text is empty, so callers only
    /// need one null check.
    /// </summary>
    public static string GetData(string key) {
        if (PlayerPrefs.HasKey(key)) {
            if (String.IsNullOrEmpty(PlayerPrefs.GetString(key))) {
                return null;
            } else {
                return PlayerPrefs.GetString(key);
            }
        } else {
            return null;
        }
    }

    /// <summary>
    /// Flushes after every write, so the value is persisted before the call returns.
    /// </summary>
    public static void SetData(string key, string value) {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Flush();
    }
}
