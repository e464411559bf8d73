// Stand-in for the ad services (an AdMob interstitial and Unity Ads), which can't be had here: no ad
// shows; each call logs which ad would show, and nothing else.
using UnityEngine;

public class AdmobScript
{
	public static readonly AdmobScript instance = new AdmobScript ();

	public void showInterstitial ()
	{
		Debug.Log ("ad: an AdMob interstitial would show here");
	}
}

public static class UnityAdsHelper
{
	public static void ShowAd ()
	{
		Debug.Log ("ad: a Unity Ads video would show here");
	}
}
