// Stand-in for the Heyzap Ads SDK's HeyzapAds (an ad service, plain).

/// <summary>
/// Starts the ad service. There is no ad network.
/// </summary>
public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	/// <summary>
	/// Nothing to connect to; the publisher id is not checked.
	/// </summary>
	public static void start(string publisherId, int flags)
	{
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
