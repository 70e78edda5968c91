// Stand-in for the GameAnalytics Unity SDK's GA_API (an analytics service, plain).

/// <summary>
/// The SDK's API parts the game uses: design events and error reports.
/// </summary>
public class GA_API
{
	public GA_Design Design = new GA_Design();
	public GA_Debug Debugging = new GA_Debug();
}
