// Stand-in for the device's cross-promotion plugin (native, not to be had): it tells the game that
// it was opened from another app's promotion, and whether that app is installed on the device.
using System.Collections.Generic;
using UniRx;

public static class XPromoPlugin
{
    public static readonly Subject<XPromoAction> XPromoActions = new Subject<XPromoAction>();

    // The apps installed on this stand-in device: none until the host adds one.
    public static readonly HashSet<string> InstalledApps = new HashSet<string>();

    public static bool checkForExternalApp(string target)
    {
        return InstalledApps.Contains(target);
    }
}

public class XPromoAction
{
    // The app whose promotion opened the game, e.g. "CA", "FA".
    public string target;
}
