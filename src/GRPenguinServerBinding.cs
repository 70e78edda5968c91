/// <summary>
/// Provides static login, friend list and player data methods with empty bodies.
/// </summary>
public class GRPenguinServerBinding
{
	public static void login(string userId)
	{}

	public static void friendlyPenguins(string userId, string friendList)
	{}

	public static void submitPlayerData(GRFriendlyPenguin playerPenguin)
	{}
}
