// This device's server id and push token.
/// <summary>
/// The device as the server knows it. Like HTUser, one of the connection flags picks the local
/// preference key, and the DUID the server issues is kept there per environment.
/// </summary>
public class HTDevice {
    string duid = string.Empty;
    /// <summary>
    /// Stays null until a connection flag is set; the DUID is then only kept in memory.
    /// </summary>
    string duidLabel;

    /// <summary>
    /// The id from the last init_device reply; empty for a new or reset device.
    /// </summary>
    public string DUID {
        get {
            if (duidLabel != null && PreviewLabs.PlayerPrefs.HasKey(duidLabel)) {
                duid = PreviewLabs.PlayerPrefs.GetString(duidLabel) ?? string.Empty;
            }
            return duid;
        }
        set {
            duid = value ?? string.Empty;
            if (duidLabel != null) {
                PreviewLabs.PlayerPrefs.SetString(duidLabel, duid);
                PreviewLabs.PlayerPrefs.Flush();
            }
        }
    }

    /// <summary>
    /// Push token sent with init_device; nothing fills it here, so it is empty.
    /// </summary>
    public string DeviceToken { get; set; }

    public HTDevice() {
        DeviceToken = string.Empty;
    }

    public bool IsLocalConnection {
        set {
            if (value) {
                duidLabel = "duid_local";
            }
        }
    }

    public bool IsUATConnection {
        set {
            if (value) {
                duidLabel = "duid_live";
            }
        }
    }

    public bool IsLiveConnection {
        set {
            if (value) {
                duidLabel = "duid_live_release";
            }
        }
    }
}
