/// <summary>
/// Plain data record: a version number, bundle name, base URL and required asset names.
/// </summary>
public class RemoteBundleData {
    public int version;
    public string bundleName;
    public string baseUrl;
    public string[] requiredAssets;
}
