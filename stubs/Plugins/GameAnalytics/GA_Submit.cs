// Stand-in for the GameAnalytics Unity SDK's GA_Submit (an analytics service, plain).

/// <summary>
/// Would send queued messages to the server; nothing is sent. It names the message categories.
/// </summary>
public static class GA_Submit
{
	public enum CategoryType
	{
		GA_User,
		GA_Event,
		GA_Error
	}
}
