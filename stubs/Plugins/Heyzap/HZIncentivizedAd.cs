// Stand-in for the Heyzap Ads SDK's HZIncentivizedAd (rewarded video ads; an ad service, plain).
using System.Collections.Generic;

/// <summary>
/// Rewarded videos by tag. Fetches are recorded; no video is available unless a test's own call to
/// makeAvailable made one so. show reports to the listener before it returns: "show", then
/// "incentivized_result_complete" or "incentivized_result_incomplete" as that call set, then
/// "hide" for an available video (used up); "failed" otherwise.
/// </summary>
public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string state, string tag);

	/// <summary>
	/// Not Heyzap API: the tags fetched, in order.
	/// </summary>
	public static readonly List<string> fetches = new List<string>();

	private static AdDisplayListener _listener;
	private static Dictionary<string, bool> _available = new Dictionary<string, bool>();

	public static void fetch(string tag)
	{
		fetches.Add(tag);
	}

	public static bool isAvailable(string tag)
	{
		return _available.ContainsKey(tag);
	}

	public static void show(string tag)
	{
		bool completes;
		if (!_available.TryGetValue(tag, out completes))
		{
			Notify("failed", tag);
			return;
		}
		_available.Remove(tag);
		Notify("show", tag);
		Notify(completes ? "incentivized_result_complete" : "incentivized_result_incomplete", tag);
		Notify("hide", tag);
	}

	public static void setDisplayListener(AdDisplayListener listener)
	{
		_listener = listener;
	}

	/// <summary>
	/// Not Heyzap API: a test's hook. One video becomes available for the tag; watching it reports
	/// complete when completes is true, incomplete otherwise.
	/// </summary>
	public static void makeAvailable(string tag, bool completes = false)
	{
		_available[tag] = completes;
	}

	private static void Notify(string state, string tag)
	{
		if (_listener != null)
		{
			_listener(state, tag);
		}
	}
}
