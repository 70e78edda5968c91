// Stand-in for the Heyzap Ads SDK's HZInterstitialAd (an ad service, plain).
using System.Collections.Generic;

/// <summary>
/// Interstitial ads by placement tag. Fetches are recorded; no ad is available unless a test's own
/// call to makeAvailable made one so. show reports to the listener before it returns: "show" then
/// "hide" for an available ad (used up), "failed" otherwise.
/// </summary>
public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string state, string tag);

	/// <summary>
	/// Not Heyzap API: the tags fetched, in order.
	/// </summary>
	public static readonly List<string> fetches = new List<string>();

	private static AdDisplayListener _listener;
	private static List<string> _available = new List<string>();

	public static void fetch(string tag)
	{
		fetches.Add(tag);
	}

	public static bool isAvailable(string tag)
	{
		return _available.Contains(tag);
	}

	public static void show(string tag)
	{
		if (!_available.Remove(tag))
		{
			Notify("failed", tag);
			return;
		}
		Notify("show", tag);
		Notify("hide", tag);
	}

	public static void setDisplayListener(AdDisplayListener listener)
	{
		_listener = listener;
	}

	/// <summary>
	/// Not Heyzap API: a test's hook. One ad becomes available for the tag.
	/// </summary>
	public static void makeAvailable(string tag)
	{
		if (!_available.Contains(tag))
		{
			_available.Add(tag);
		}
	}

	private static void Notify(string state, string tag)
	{
		if (_listener != null)
		{
			_listener(state, tag);
		}
	}
}
