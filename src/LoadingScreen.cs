using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Startup loader. On the first run it looks up the player's country and coordinates from an IP
/// lookup service, then the first-level administrative area from Google geocoding, and stores them
/// in LocalStorage. It then fetches the app data JSON and loads m_NextScene while Update drives the
/// progress bar. Each lookup step falls through to the version check on failure, so the scene load
/// is always reached.
/// </summary>
public class LoadingScreen : MainParent
{
	private const string locale = "locale";

	[SerializeField]
	private Slider m_LoadingBar;
	[SerializeField]
	private string m_NextScene;
	
	private AsyncOperation m_Async;
	
	private Coroutine localeRoutine;
	/// <summary>
	/// Does not call base.Awake, so GameCanvas is never set up for this screen.
	/// </summary>
	public override void Awake()
	{
		gameObject.SetActive(true);
	}
	
	public override void Start()
	{
		try {	
			RemoveEditorOnlyObjects();
			m_LoadingBar.value = 0.0f;
			checkLocale();			
		} catch(UnityException ex){
			Debug.Log("UnityException: " + ex.StackTrace);
		}
	}

	void Update()
    {
        if (m_Async != null)
        {
            // Unity reports 0.9 while an async scene load waits to activate, so the bar jumps to
            // full from that point.
            if(m_Async.progress < 0.9f){

				m_LoadingBar.value = m_Async.progress;
			}else{
				m_LoadingBar.value = 1;
			}
        }
    }
	
	private IEnumerator loadNextSceneEnumerator()
	{
        m_Async = SceneManager.LoadSceneAsync(m_NextScene);
        yield return m_Async;

        // Keeps the coroutine alive until app data exists.
        while (AppManager.Instance.AppData == null)
        {
            yield return null;
        }
	}
	private IEnumerator checkVersionEnumerator()
	{
		var www = new WWW("http://203.0.113.57/askfootball.json");
		while(!www.isDone){
			yield return null;
		}
		yield return new WaitForSeconds(1);
		var data = new JSONObject(www.text);
		// A failed request stores no app data, so the next scene sends the player back here.
		AppManager.Instance.AppData = string.IsNullOrEmpty(www.error) ? data : null;
		StartCoroutine(loadNextSceneEnumerator());
	}

	private void checkLocale()
	{
		// A stored administrative area means the lookups already ran, so they are skipped.
		if(LocalStorage.GetData(LocalStorage.AdministrativeAreaLevel) == null){
			// The guard stops a second lookup from starting.
			if(localeRoutine == null){
				localeRoutine = StartCoroutine(getLocaleEnumerator());
			}
		}else{
			StartCoroutine(checkVersionEnumerator());
		}
	}

	private IEnumerator getLocaleEnumerator()
	{
		var www = new WWW("http://ip-api.com/json");
		while(!www.isDone){
			yield return null;
		}
		yield return new WaitForSeconds(1);
		var data = new JSONObject(www.text);
		
		// Without countryCode, nothing is stored and the flow goes straight to the version check.
		if(data.HasField("countryCode")){
			LocalStorage.SetData(LocalStorage.Locale, data.GetField("countryCode").str);
			LocalStorage.SetData(LocalStorage.Latitude, data.GetField("lat").ToString());
			LocalStorage.SetData(LocalStorage.Longitude, data.GetField("lon").ToString());
			StartCoroutine(getAdministrativeAreaLevelEnumerator());
		} else {
			Debug.LogError("no data");
			StartCoroutine(checkVersionEnumerator());
		}
	}

	private IEnumerator getAdministrativeAreaLevelEnumerator()
	{
		var www = new WWW(string.Format(@"https://maps.googleapis.com/maps/api/geocode/json?key=YOUR_GOOGLE_MAPS_API_KEY&latlng={0},{1}", LocalStorage.GetData(LocalStorage.Latitude), LocalStorage.GetData(LocalStorage.Longitude)));
		
		while(!www.isDone){
			yield return null;
		}
		var data = new JSONObject(www.text);
		try{
			if(data.HasField("results")){
				// Uses only the first result and takes the first component whose first type is
				// administrative_area_level_1. An empty result list throws, and the catch below
				// still continues to the version check.
				var address = data.GetField("results").list[0].GetField("address_components").list;
				for (int i = 0; i < address.Count; i++) {
					if(address[i].GetField("types")[0].str == "administrative_area_level_1"){
						LocalStorage.SetData(LocalStorage.AdministrativeAreaLevel, address[i].GetField("long_name").str);
						Debug.Log(address[i].GetField("long_name").str);
						break;
					}
				}
				
				StartCoroutine(checkVersionEnumerator());
			} else {
				StartCoroutine(checkVersionEnumerator());
			}
		}catch(System.Exception ex){
			Debug.LogError(ex.StackTrace);
			StartCoroutine(checkVersionEnumerator());
		}
	}
}
