// Stand-in for the iOS ad plugin's class AdMob: no ad service here, each call is logged.
public static class AdMob
{
	public static void Show() { UnityEngine.Debug.Log("[ad] AdMob.Show"); }
	public static void Destroy() { UnityEngine.Debug.Log("[ad] AdMob.Destroy"); }
	public static void Refresh() { UnityEngine.Debug.Log("[ad] AdMob.Refresh"); }
}
