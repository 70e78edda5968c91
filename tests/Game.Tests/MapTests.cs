using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J10, J11, J8, J20 and J27: the world map of scene 1 (MapScene), its gates, its bonus element,
/// the review bribe it gives on return from a level, and the menu's debug buttons.
/// </summary>
public class MapTests
{
	[Fact]
	public void TheMapAnimatesNewProgressATapSelectsATowerAndPlayLoadsIt()
	{
		FreshInstall.Launch();
		WorldData world = ProgressKeeper.worldRegistry[1];
		// Back from tower 0 of world 1, passed with its artifact complete.
		Pass(world[0]);
		CompleteArtifact(world[0]);
		MapScene scene = MapScene.Load();

		Assert.True(world[1].unlocked);
		Assert.False(world[2].unlocked);
		Assert.True(world[0].seenArtifactCompleted);
		Assert.True(InputManager.allowInput);
		// The selected world shows a label at each of its towers.
		UIMapLabel[] labels = scene.manager.labels.GetComponentsInChildren<UIMapLabel>();
		Assert.Equal(world.towers.Length, labels.Length);
		ObfuscatedFile saved = new ObfuscatedFile(WorldData.saveFileNameBase + 1);
		Assert.True(saved.GetBool(world[1].name + TowerData.unlockedKey));
		Assert.True(saved.GetBool(world[0].name + TowerData.artifactCompleteKey));

		SceneParts.Tap(scene.mapCamera, scene.levels[1].transform.position);
		Assert.Same(world[1], GameState.currentTower);
		Assert.True(scene.levelMenu.playButton.shown);

		SceneParts.Tap(scene.hudCamera, scene.levelMenu.playButton.transform.position);
		EngineHost.Frames(90);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Same(world, GameState.currentWorld);
		Assert.Same(world[1], GameState.currentTower);
	}

	[Fact]
	public void AGateShortOfArtifactsOffersNoOpenAndOpensOnlyWhenPaidFor()
	{
		MapScene scene = LoadWithGateReached();
		// Reached: the gate's unlock animation saved status 1.
		Assert.Equal(1, ProgressKeeper.GetGateStatus("gate_0"));

		SceneParts.Tap(scene.mapCamera, scene.gate.transform.position);
		Assert.Equal("6/7", scene.levelMenu.gateRequirement.textMesh.text);
		Assert.False(scene.levelMenu.playButton.shown);

		scene.levelMenu.OnBuyGateClicked();
		EngineHost.Frames(30);
		Assert.False(scene.gate.passed);
		Assert.Equal(1, ProgressKeeper.GetGateStatus("gate_0"));
		Assert.True(InputManager.allowInput);

		GoogleIAB.approveNextPurchase();
		scene.levelMenu.OnBuyGateClicked();
		EngineHost.Frames(30);
		Assert.True(scene.gate.passed);
		Assert.Equal(2, ProgressKeeper.GetGateStatus("gate_0"));
		Assert.True(InputManager.allowInput);
	}

	[Fact]
	public void AGateWithEnoughArtifactsOffersOpenAndOpens()
	{
		// The seventh artifact: tower 0's, all its pieces collected.
		MapScene scene = LoadWithGateReached(true);

		SceneParts.Tap(scene.mapCamera, scene.gate.transform.position);
		Assert.Equal("7/7", scene.levelMenu.gateRequirement.textMesh.text);
		Assert.Equal("open gate", scene.levelMenu.playButton.textMesh.text);
		SceneParts.Tap(scene.hudCamera, scene.levelMenu.playButton.transform.position);
		EngineHost.Frames(30);
		Assert.True(scene.gate.passed);
		Assert.Equal(2, ProgressKeeper.GetGateStatus("gate_0"));
		Assert.True(InputManager.allowInput);
	}

	/// <summary>
	/// The bonus element loads scene 2 with its world and no tower, so ManagerSetup runs the bonus
	/// level: after the intro a press starts the penguin, which runs on along the band, laid a
	/// piece ahead at each section's end (the fourth piece ends at x 70), ever faster.
	/// </summary>
	[Fact]
	public void TheBonusElementStartsTheBonusLevelWhosePenguinRunsAlongItsBandEverFaster()
	{
		FreshInstall.Launch();
		WorldData world = ProgressKeeper.worldRegistry[1];
		Pass(world[0]);
		MapScene scene = MapScene.Load();

		SceneParts.Tap(scene.mapCamera, scene.bonus.transform.position);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Same(world, GameState.currentWorld);
		Assert.Null(GameState.currentTower);
		GameScene s = GameScene.Build();
		Assert.IsType<BonusManager>(ManagerBase.instance);

		Assert.True(GameScene.RunUntil(delegate { return PlayerInput.allowPlayerInput; }, 5f));
		float speed = Player.moveSpeedScale;
		SceneParts.Press(new Vector3(900f, 320f, 0f), 1);
		Assert.True(GameScene.RunUntil(delegate { return s.player.transform.position.x > 75f; }, 20f));
		Assert.True(s.player.alive);
		Assert.Equal(-5f, s.player.transform.position.y, 3);
		Assert.True(Player.moveSpeedScale > speed);
	}

	[Fact]
	public void TheReviewBribeIsGivenOnceAndLikeOrDislikeOpenTheReviewPageOrTheMailComposer()
	{
		FreshInstall.Launch();
		WorldData world = ProgressKeeper.worldRegistry[1];
		// Two wins this version and tower 3 passed make the bribe due on the way back from a level.
		for (int i = 0; i < 4; i++)
		{
			Pass(world[i]);
		}
		int hats = ProgressKeeper.wardrobe.hats.totalItems;
		MapScene scene = MapScene.Load();
		Assert.True(scene.reviewBribe.bribeWindow.shown);
		Assert.True(ProgressKeeper.gaveReviewBribe);
		Assert.Equal(hats + 1, ProgressKeeper.wardrobe.hats.totalItems);

		List<string> log = new List<string>();
		Application.RegisterLogCallback(delegate(string message, string stackTrace, LogType type)
		{
			log.Add(message);
		});
		scene.reviewBribe.OnLikeAppClicked();
		Assert.True(scene.reviewBribe.reviewWindow.shown);
		scene.reviewBribe.OnGiveAppReviewClicked();
		Assert.True(ProgressKeeper.reviewedApp);
		Assert.Contains(log, delegate(string m) { return m.Contains("review page"); });

		scene.reviewBribe.OnDislikeAppClicked();
		Assert.True(scene.reviewBribe.feedbackWindow.shown);
		scene.reviewBribe.OnGiveEmailFeedbackClicked();
		Assert.Contains(log, delegate(string m) { return m.Contains("e-mail to contact@studio.example"); });

		scene = MapScene.Load();
		Assert.False(scene.reviewBribe.bribeWindow.shown);
		Assert.Equal(hats + 1, ProgressKeeper.wardrobe.hats.totalItems);
	}

	[Fact]
	public void DebugButtonsGiveClothesPowerupsAContinueAndUnlockEverything()
	{
		FreshInstall.Launch();
		MapScene scene = MapScene.Load();
		Wardrobe w = ProgressKeeper.wardrobe;
		int clothes = w.totalClothes;
		int all = w.hats.collectionTotal + w.torsos.collectionTotal + w.accessories.collectionTotal + w.skins.collectionTotal;
		int magnets = ProgressKeeper.coinMagnets;
		int beaks = ProgressKeeper.powerBeaks;
		int radars = ProgressKeeper.artifactRadars;
		int continues = ProgressKeeper.continues;

		scene.menu.GiveClothes();
		scene.menu.GivePowerups();
		scene.menu.GiveContinue();
		Assert.Equal(all, w.uniqueClothes);
		Assert.Equal(clothes + all, w.totalClothes);
		Assert.Equal(magnets + 1, ProgressKeeper.coinMagnets);
		Assert.Equal(beaks + 1, ProgressKeeper.powerBeaks);
		Assert.Equal(radars + 1, ProgressKeeper.artifactRadars);
		Assert.Equal(continues + 1, ProgressKeeper.continues);

		scene.menu.TestMode();
		EngineHost.Frame();
		Assert.Equal(0, Application.loadedLevel);
		foreach (TowerData t in ProgressKeeper.worldRegistry[1].towers)
		{
			Assert.True(t.unlocked);
			Assert.True(t.isChallenge || t.passed && t.artifactCompleted);
		}
		Assert.Equal(10, ProgressKeeper.keys);
		foreach (PenguinCustomizationInfo o in w.outfits)
		{
			Assert.True(o.unlocked);
		}
		Assert.True(AdventureBeaksIAP.penguins.purchased);
	}

	[Fact]
	public void ClearWipesProgressAndSettingsAndRestartsTheGame()
	{
		FreshInstall.Launch();
		PlayerPrefs.SetInt(UIOptionsMenu.controlsKey, (int)ControlScheme.TAP);
		ProgressKeeper.AddCoins(500);
		Pass(ProgressKeeper.worldRegistry[1][0]);
		ProgressKeeper.FinishIntro();
		ProgressKeeper.Save(true);
		MapScene scene = MapScene.Load();

		scene.menu.Clear();
		EngineHost.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(PlayerPrefs.HasKey(UIOptionsMenu.controlsKey));

		// Scene 0 starts the game again in the same process: a first run with no progress.
		FreshInstall.Start();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(0, ProgressKeeper.coins);
		Assert.False(ProgressKeeper.worldRegistry[1][0].passed);
	}

	/// <summary>
	/// Back from tower 6 of world 1 with towers 0 to 6 passed: the gate after tower 6 is reached.
	/// Towers 1 to 6 have no artifact of their own, so passing them counts 6 of the gate's 7.
	/// </summary>
	static MapScene LoadWithGateReached(bool completeArtifact = false)
	{
		FreshInstall.Launch();
		WorldData world = ProgressKeeper.worldRegistry[1];
		for (int i = 0; i < 7; i++)
		{
			Pass(world[i]);
		}
		if (completeArtifact)
		{
			CompleteArtifact(world[0]);
		}
		GameState.currentTower = world[6];
		return MapScene.Load();
	}

	static void CompleteArtifact(TowerData tower)
	{
		foreach (string id in new List<string>(tower.artifacts.Keys))
		{
			tower.CollectArtifactPiece(id);
		}
	}

	/// <summary>
	/// A tower unlocked and played, with the result a finished run records.
	/// </summary>
	static void Pass(TowerData tower)
	{
		tower.Unlock();
		tower.SetDeaths(0);
		tower.Finish();
	}
}
