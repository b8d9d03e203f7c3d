/*
 * Bootstraps the app on scene start. It reads the configuration JSON held by AppManager, chooses a
 * socket server environment from the entry for the current bundle version, then connects and
 * builds the screen controllers. A version without an entry shows the update panel instead.
 * Missing configuration reloads the loading scene. Pause, resume and quit raise
 * APPLICATION_STATUS_UPDATED for subscribers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Scripting;
using UnityEngine.Profiling;
using SocketIO;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class FootballKingEventArgs : System.EventArgs
{
    public FootballKingEventArgs (Types type)
    {
        this.Type = type;
    }

    public Types Type { get; private set; }

    public enum Types
    {
        NONE,
        GET_VERSION,
        APPLICATION_STATUS_UPDATED
    }
}

public class FootballKing : MonoBehaviour, IFootballKing
{
    [SerializeField] SocketIOComponent socketIOComponent;
    [SerializeField] GoogleAnalyticsV4 m_googleAnalytics;
    GoogleAnalyticsV4 googleAnalytics;
    [SerializeField] GameObject m_UpdatePanel;
    [SerializeField] Button m_BDownload;
    string playstoreURL = "https://play.google.com/store/apps/details?id=com.example.footballapp";

    public bool isEditor;

    /// <summary>
    /// An empty delegate is the initial value, so raising the event needs no null check when nobody
    /// has subscribed.
    /// </summary>
    public event System.EventHandler<FootballKingEventArgs> FootballKingEventHandler = delegate {};

    public bool IsUpdated { get; private set; }
    public bool IsApplicationPause { get; private set; }

    void Start ()
    {
        Application.targetFrameRate = 30;

        m_UpdatePanel.SetActive (false);
        // The lambda reads playstoreURL at click time, so the override applied below still takes
        // effect.
        m_BDownload.onClick.AddListener (() =>
        {
            Application.OpenURL (playstoreURL);
        });

        if (AppManager.Instance.AppData != null)
        {
            JSONObject appData = AppManager.Instance.AppData;
            JSONObject androidBuild = appData.GetField ("build").GetField ("android");

            if(appData.HasField ("playstore"))
            {
                playstoreURL = appData.GetField ("playstore").str;
            }
            // A bundle version missing from the android map is treated as outdated: only the
            // update panel shows and no connection is made.
            if (androidBuild.HasField (TrackedBundleVersion.Current.version))
            {
                string androidBuildVersion = androidBuild.GetField (TrackedBundleVersion.Current.version).str;
                // For example, "uat" and "beta" both select BETA; any other value keeps the
                // serialized ServerStatus but still connects.
                if (androidBuildVersion == "local")
                {
                    socketIOComponent.ServerStatus = NodeServer.ConnectionType.LOCAL;
                }
                else if (androidBuildVersion == "alpha")
                {
                    socketIOComponent.ServerStatus = NodeServer.ConnectionType.ALPHA;
                }
                else if (androidBuildVersion == "uat" || androidBuildVersion == "beta")
                {
                    socketIOComponent.ServerStatus = NodeServer.ConnectionType.BETA;
                }
                else if (androidBuildVersion == "live")
                {
                    socketIOComponent.ServerStatus = NodeServer.ConnectionType.LIVE;
                }

                // With autoConnect off, the component connects only here, after ServerStatus is
                // chosen.
                socketIOComponent.autoConnect = false;
                socketIOComponent.Connect ();
                ScreenControllerFactory screenControllerFactory = new ScreenControllerFactory (socketIOComponent, this);
            }
            else
            {
                m_UpdatePanel.SetActive (true);
            }
        }
        else
        {
            GenericExtension.Log (new object[] { "App data not found!" });
            SceneManager.LoadScene ("SCN_Loading_Code");
        }

        // Analytics exist only for LIVE; OnDestroy destroys this instance.
        if (socketIOComponent.ServerStatus == NodeServer.ConnectionType.LIVE)
        {
            googleAnalytics = Instantiate (m_googleAnalytics);
            googleAnalytics.bundleVersion = TrackedBundleVersion.Current.version;

            GATracker.Instance.GoogleAnalytics = googleAnalytics;
        }

        ClearNotificationsNative ();
    }

    void OnApplicationPause (bool state)
    {
        // The flag is set before the event fires, so handlers that read it see the new state.
        IsApplicationPause = state;
        FootballKingEventHandler (this, new FootballKingEventArgs (FootballKingEventArgs.Types.APPLICATION_STATUS_UPDATED));
        if (state)
        {
            Debug.Log ("Application Paused");
        }
        else
        {
            Debug.Log ("Application Resumed");
            ClearNotificationsNative ();

            // A dropped socket is not reconnected here; the loading scene is reloaded instead.
            if (socketIOComponent.IsConnected == false)
            {
                SceneManager.LoadScene ("SCN_Loading_Code");
            }
        }
    }

    void OnApplicationQuit ()
    {
        // Quitting is reported as a pause, so subscribers handle both the same way.
        IsApplicationPause = true;
        FootballKingEventHandler (this, new FootballKingEventArgs (FootballKingEventArgs.Types.APPLICATION_STATUS_UPDATED));
    }

    void Update ()
    {
        // At the 30 fps target this forces a collection about once per second.
        if (Time.frameCount % (30) == 0)
        {
            System.GC.Collect ();
        }
    }

    void OnDestroy ()
    {
        if (googleAnalytics != null)
        {
            Destroy (googleAnalytics.gameObject);
        }
    }

    /// <summary>
    /// Runs at start and on every resume.
    /// </summary>
    public void ClearNotificationsNative ()
    {
        OneSignal.ClearOneSignalNotifications ();
    }
}
