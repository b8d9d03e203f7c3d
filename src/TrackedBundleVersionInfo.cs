// Stand-in for the generated bundle version record: holds one version string.
public class TrackedBundleVersionInfo
{
    public readonly string version;

    public TrackedBundleVersionInfo(string version)
    {
        this.version = version;
    }
}
