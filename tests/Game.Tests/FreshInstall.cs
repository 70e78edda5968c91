using UnityEngine;

/// <summary>
/// Launches the game as the engine does in scene 0: the GameLauncher object, then the frames in
/// which GRInAppPurchase asks the store for its items (20 frames after the start).
/// </summary>
public static class FreshInstall
{
	/// <summary>
	/// A first launch on an empty persistentDataPath.
	/// </summary>
	public static void Launch()
	{
		TestEngine.Fresh();
		Start();
	}

	/// <summary>
	/// Quits the game and launches it again on the same data.
	/// </summary>
	public static void Relaunch()
	{
		Quit();
		Start();
	}

	/// <summary>
	/// Quits the game; the next Start is a new start of the app on the same data.
	/// </summary>
	public static void Quit()
	{
		EngineHost.SendApplicationQuit();
		TestEngine.Restart(Application.persistentDataPath);
	}

	public static void Start()
	{
		new GameObject("GameLauncher").AddComponent<GameLauncher>();
		EngineHost.Frames(22);
	}
}
