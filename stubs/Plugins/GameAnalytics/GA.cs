// Stand-in for the GameAnalytics Unity SDK's GA class (an analytics service, plain).
using UnityEngine;

/// <summary>
/// The SDK's entry point: its settings and its API. Nothing is sent anywhere; see GA_Queue.
/// </summary>
public static class GA
{
	private static GA_API _api = new GA_API();
	private static GA_Settings _settings = new GA_Settings();

	public static GA_API API
	{
		get { return _api; }
		set { _api = value; }
	}

	public static GA_Settings SettingsGA
	{
		get { return _settings; }
		set { _settings = value; }
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
