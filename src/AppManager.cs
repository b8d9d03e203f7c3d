/// <summary>
/// Lazily created, process-wide holder for the configuration JSON that the startup code reads; no
/// locking guards creation.
/// </summary>
public class AppManager
{
    private static AppManager instance;

    public AppManager ()
    {}

    public static AppManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AppManager ();
            }
            return instance;
        }
    }

    public JSONObject AppData { get; set; }
}
