using UnityEngine;
using Xunit;

/// <summary>
/// J1: GameLauncher starts the services and picks the first scene.
/// </summary>
public class LaunchTests
{
	[Fact]
	public void AFirstRunPlaysTheFirstTowerAndOnceTheIntroWasSeenTheMenuLoads()
	{
		TestEngine.Fresh();
		Launch();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Same(ProgressKeeper.worldRegistry[1], GameState.currentWorld);
		Assert.Same(ProgressKeeper.worldRegistry[1][0], GameState.currentTower);
		Assert.Equal(ControlScheme.SWIPE, PlayerInput.controlScheme);
		Assert.Same(GRInAppPurchase.items["OUTFIT"], AdventureBeaksIAP.dailyOutfit);
		Assert.True(GoKitLite.instance != null);
		Assert.True(BillboardManager.instance != null);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, GA.SettingsGA.CustomUserID);

		ProgressKeeper.FinishIntro();
		ProgressKeeper.Save(true);
		TestEngine.Restart(Application.persistentDataPath);
		Launch();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameState.currentTower);
	}

	/// <summary>
	/// The engine's part for scene 0: the launcher object, added by name, and the frame in which it
	/// starts and the chosen scene loads.
	/// </summary>
	static void Launch()
	{
		new GameObject("GameLauncher").AddComponent("GameLauncher");
		EngineHost.Frame();
	}
}
