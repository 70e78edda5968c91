// Stand-in for the Heyzap Ads SDK's HeyzapAds (an ad service, plain).
using UnityEngine;

/// <summary>
/// Starts the ad service. There is no ad network.
/// </summary>
public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	/// <summary>
	/// Nothing to connect to; the publisher id is not checked. The start is logged.
	/// </summary>
	public static void start(string publisherId, int flags)
	{
		Debug.Log("HeyzapAds: started");
	}

	/// <summary>
	/// True when an open ad took the back button. An ad shown here closes before show returns,
	/// so none is ever open.
	/// </summary>
	public static bool onBackPressed()
	{
		return false;
	}
}
