/// <summary>
/// Holds two public string constants, one being the game version.
/// </summary>
public class PlatformDefineInfo
{
	public const string GAME_VERSION = "1.2.6";
	
	public const string TELRINEX_HEYZAP = "YOUR_HEYZAP_PUBLISHER_ID";
}
