// Stand-in for the GameAnalytics Unity SDK's GA_Settings (an analytics service, plain).

/// <summary>
/// The custom user id and area that queued messages carry.
/// </summary>
public class GA_Settings
{
	public string CustomUserID { get; private set; }
	public string CustomArea { get; private set; }

	public void SetCustomUserID(string customID)
	{
		CustomUserID = customID;
	}

	public void SetCustomArea(string customArea)
	{
		CustomArea = customArea;
	}
}
