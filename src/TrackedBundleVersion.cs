// Stand-in for the generated bundle version class: the running app's version, "1.0.0".
public class TrackedBundleVersion
{
    public static readonly TrackedBundleVersionInfo Current = new TrackedBundleVersionInfo("1.0.0");
}
