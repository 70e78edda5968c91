using UnityEngine;

/// <summary>
/// Device quality settings, decided once at launch (GameLauncher calls Initialize first). The
/// effect flags switch costly effects on or off; the frame rates are given to
/// Application.targetFrameRate when the menu or the game opens.
/// </summary>
public class AdventureBeaksQuality
{
	/// <summary>
	/// Raw PlayerPrefs key of the game frame rate chosen by the player (kept by
	/// ProgressKeeper.SwapSaveFile when it wipes the old prefs).
	/// </summary>
	public const string gameFramerateKey = "gameFramerateNew";
	
	public const int defaultGameFramerate = 60;
	public const int defaultMenuFramerate = 30;
	
	protected static bool _initialized = false;
	protected static bool _particles;
	protected static bool _waterDistortion;
	protected static bool _blockLighting;
	protected static bool _highDropCoins;
	protected static int _menuFramerate = defaultMenuFramerate;
	
	public static bool particles{ get{ return _particles; } }
	public static bool waterDistortion{ get{ return _waterDistortion; } }
	public static bool blockLighting{ get{ return _blockLighting; } }
	
	/// <summary>
	/// Enemies drop every coin when true; when false they drop half as many, each worth double.
	/// </summary>
	public static bool highDropCoins{ get{ return _highDropCoins; } }
	
	public static int menuFramerate{ get{ return _menuFramerate; } }
	
	/// <summary>
	/// The player's stored choice, read each time so a change in the options applies to the next
	/// level without a restart.
	/// </summary>
	public static int gameFramerate
	{
		get{ return PlayerPrefs.GetInt(gameFramerateKey, defaultGameFramerate); }
	}
	
	/// <summary>
	/// Repeated calls do nothing. This build runs on one tier, with every effect on.
	/// </summary>
	public static void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		
		_initialized = true;
		_particles = true;
		_waterDistortion = true;
		_blockLighting = true;
		_highDropCoins = true;
		_menuFramerate = defaultMenuFramerate;
	}
}
