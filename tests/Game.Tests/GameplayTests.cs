using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J3, J4, J5, J9, J24: a run in scene 2 on the normal tower Arctic_0 (two playable levels and the
/// finish; level 0 holds six coins, the letter, a chest and four artifact pieces, level 1 three
/// coins, four pieces and a door above the run), driven by the mouse under the TAP control scheme:
/// a press on the right half jumps, one held on the left half ducks.
/// </summary>
public class GameplayTests
{
	static readonly Vector3 right = new Vector3(900f, 320f, 0f);
	static readonly Vector3 left = new Vector3(60f, 320f, 0f);
	const string chestId = "c0000000000000000000000000000001";

	[Fact]
	public void ANormalTowerIsPlayedToItsFinishAndItsResultIsSaved()
	{
		GameScene.Launch();
		GameScene s = Start();
		Player p = s.player;
		Assert.Equal(PlayerState.RUNNING, p.state);

		SceneParts.Press(right, 1);
		Assert.Equal(PlayerState.FALLING, p.state);
		Assert.True(GameScene.RunUntil(() => p.grounded, 2f));
		EngineHost.SetMouse(left, true);
		EngineHost.Frame();
		Assert.Equal(PlayerState.DUCKING, p.state);
		EngineHost.SetMouse(left, false);
		Assert.True(GameScene.RunUntil(() => p.state == PlayerState.RUNNING, 1f));

		Assert.True(GameScene.RunUntil(() => GameState.index == 1, 15f));
		Assert.Equal(6, UICoinBank.instance.collectedCoins);
		Assert.Equal(1, UILetterBank.instance.collectedLetters);
		Assert.True(GameScene.RunUntil(() => UIChestBank.instance.chests.Count == 1, 1f));

		Assert.True(GameScene.RunUntil(() => GameState.towerFinished, 20f));
		Assert.True(GameScene.RunUntil(() => Application.loadedLevel == 1, 20f));
		AssertRecorded(GameState.currentTower);
		Assert.Equal(9, ProgressKeeper.coins);

		TestEngine.Restart(Application.persistentDataPath);
		ProgressTests.StartProgress();
		AssertRecorded(ProgressKeeper.worldRegistry[1][0]);
		Assert.Equal(9, ProgressKeeper.coins);
	}

	static void AssertRecorded(TowerData tower)
	{
		Assert.True(tower.passed);
		Assert.Equal(9, tower.highCoins);
		Assert.Equal(0, tower.lowDeaths);
		Assert.True(tower.GetTreasureChestOpened(chestId));
	}

	/// <summary>
	/// Every tower of the registry loads as the manager loads it (LoadedTower, then a LoadedLevel
	/// per level name), and the chests, doors and artifact pieces its data lists stand in its levels.
	/// </summary>
	[Fact]
	public void EveryTowerOfTheRegistryLoadsWithTheObjectsItsDataLists()
	{
		TestEngine.Fresh();
		ProgressTests.StartProgress();
		new GameObject("Main Camera").AddComponent<Camera>();
		foreach (WorldData world in ProgressKeeper.worldRegistry.worlds)
		{
			GameState.currentWorld = world;
			LevelReader.LoadBlocks();
			foreach (TowerData tower in world.towers)
			{
				GameState.currentTower = tower;
				LevelReader.LoadCurrentTower();
				LoadedTower loaded = LevelReader.currentTower;
				Assert.Equal(tower.levelNames.Length, loaded.levelCount);
				Material material = new Material(Shader.Find("Unlit/Texture"));
				for (int i = 0; i < loaded.levelCount; i++)
				{
					new LoadedLevel(material, material).LoadFromData(loaded.levelData[i], Matrix4x4.identity, loaded.prefabs, i);
				}
				List<string> ids = new List<string>();
				foreach (SaveableObject prefab in loaded.prefabs)
				{
					prefab.recycler.OperateOnActiveObjects(delegate(RecycleableObject o)
					{
						ArtifactPiece piece = o as ArtifactPiece;
						TreasureChest chest = o as TreasureChest;
						UnlockableObject door = o as UnlockableObject;
						ids.Add(piece != null ? piece.id : chest != null ? chest.id : door != null ? door.id : null);
					});
				}
				List<string> listed = new List<string>(tower.chests.Keys);
				listed.AddRange(tower.doors.Keys);
				listed.AddRange(tower.artifacts.Keys);
				ids.RemoveAll(delegate(string id) { return id == null; });
				ids.Sort();
				listed.Sort();
				Assert.Equal(listed, ids);
			}
		}
	}

	[Fact]
	public void ADeadPenguinIsFollowedByTheNextAndWithNoneLeftAContinueIsSpent()
	{
		GameScene.Launch();
		ProgressKeeper.AddContinues(1);
		GameScene s = Start();
		Player p = s.player;
		Block(CollisionLayers.Obstacle, -55f);
		Assert.True(GameScene.RunUntil(() => !p.alive, 1f));
		Assert.Equal(4, GameState.penguinCount);
		Assert.True(GameScene.RunUntil(() => p.alive, 2f));
		Assert.Equal(PlayerState.WAITING, p.state);
		Assert.Equal(GameState.levelStart, p.transform.position.x, 3);

		DieAll(p);
		Assert.True(GameScene.RunUntil(() => s.continueScreen.continuePopup.shown, 3f));
		Assert.Equal(0f, Time.timeScale);
		SceneParts.Tap(s.hudCamera, GameScene.continuePlace);
		Assert.True(GameScene.RunUntil(() => p.alive, 2f));
		Assert.Equal(0, ProgressKeeper.continues);
		Assert.Equal(5, GameState.penguinCount);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.levelStart, p.transform.position.x, 3);
	}

	[Fact]
	public void WithNoContinuesTheLastDeathShowsGameOver()
	{
		GameScene.Launch();
		GameScene s = Start();
		Block(CollisionLayers.Obstacle, -55f);
		Assert.True(GameScene.RunUntil(() => !s.player.alive, 1f));
		DieAll(s.player);
		Assert.True(GameScene.RunUntil(() => s.gameOver.panel.shown, 3f));
		Assert.False(s.continueScreen.continuePopup.shown);
	}

	[Fact]
	public void SelectedPowerupsAreUsedUpAndTheMagnetPullsCoinsAndThePowerBeakKillsAnEnemy()
	{
		GameScene.Launch();
		ProgressKeeper.AddCoinMagnets(1);
		ProgressKeeper.AddPowerBeaks(2);
		GameScene s = GameScene.Build();
		Assert.True(GameScene.RunUntil(Ready, 5f));
		SceneParts.Tap(s.hudCamera, s.powerups.magnetButton.transform.position);
		SceneParts.Tap(s.hudCamera, s.powerups.powerbeakButton.transform.position);
		Enemy enemy = Enemy(-50f);
		SceneParts.Press(right, 1);

		Assert.Equal(0, ProgressKeeper.coinMagnets);
		Assert.Equal(1, ProgressKeeper.powerBeaks);
		Player p = s.player;
		Assert.True(GameScene.RunUntil(() => GameState.killedEnemies == 1, 2f));
		Assert.True(p.alive);
		Assert.False(enemy.collider.enabled);
		// The first coin sits at x -40; the magnet pulls it in from 6 units away;
		// without it the penguin touches it at -40.9.
		Assert.True(GameScene.RunUntil(() => UICoinBank.instance.collectedCoins > 0, 2f));
		Assert.True(p.transform.position.x < -42f);
	}

	[Fact]
	public void PauseStopsTimeRestartReloadsTheGameAndMenuLeavesForTheMap()
	{
		GameScene.Launch();
		GameScene s = Start();
		Player p = s.player;
		SceneParts.Tap(s.hudCamera, GameScene.pauseButtonPlace);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		float x = p.transform.position.x;
		EngineHost.Frames(30);
		Assert.Equal(x, p.transform.position.x);

		SceneParts.Tap(s.hudCamera, GameScene.pauseButtonPlace);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		EngineHost.Frames(2);
		Assert.True(p.transform.position.x > x);

		SceneParts.Tap(s.hudCamera, GameScene.pauseButtonPlace);
		SceneParts.Tap(s.hudCamera, GameScene.restartPlace);
		Assert.True(GameScene.RunUntil(() => s.setup == null, 3f));
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);

		s = Start();
		SceneParts.Tap(s.hudCamera, GameScene.pauseButtonPlace);
		SceneParts.Tap(s.hudCamera, GameScene.menuPlace);
		Assert.True(GameScene.RunUntil(() => Application.loadedLevel == 1, 3f));
	}

	[Fact]
	public void ARunIsRecordedOnlyWithTheButtonOnPausesWhileThePenguinIsDownAndIsReplayed()
	{
		GameScene.Launch();
		ProgressKeeper.worldRegistry[1][3].SetDeaths(0);
		RecordButton();
		GameScene s = Start();
		Assert.False(Kamcord.IsRecording());

		SceneParts.Tap(s.hudCamera, GameScene.pauseButtonPlace);
		SceneParts.Tap(s.hudCamera, GameScene.restartPlace);
		Assert.True(GameScene.RunUntil(() => s.setup == null, 3f));
		RecordButton().SendMessage("OnClick", SendMessageOptions.RequireReceiver);
		s = Start();
		Assert.True(Kamcord.IsRecording());
		Player p = s.player;
		GameObject block = Block(CollisionLayers.Obstacle, -55f);
		Assert.True(GameScene.RunUntil(() => p.alive && p.state == PlayerState.WAITING, 3f));
		Assert.True(Kamcord.IsPaused());
		Object.Destroy(block);
		SceneParts.Press(right, 1);
		Assert.False(Kamcord.IsPaused());
		Assert.True(GameScene.RunUntil(() => GameState.towerFinished, 60f));
		Assert.False(Kamcord.IsRecording());

		List<string> log = new List<string>();
		Application.RegisterLogCallback(delegate(string message, string stackTrace, LogType type)
		{
			log.Add(message);
		});
		s.ui.ViewReplay();
		Assert.Contains(log, delegate(string m) { return m.Contains("share view for recording 1"); });
	}

	/// <summary>
	/// The switch the player turns recording on with, after its first frame: shown, as tower [1][3]
	/// is passed, and off until clicked.
	/// </summary>
	static UIRecordButton RecordButton()
	{
		GameObject go = new GameObject("record");
		go.SetActive(false);
		UIRecordButton b = go.AddComponent<UIRecordButton>();
		b.icon = new GameObject("icon").transform;
		b.recordingText = new GameObject("recording");
		go.SetActive(true);
		EngineHost.Frame();
		Assert.True(go.activeSelf);
		Assert.False(b.selected);
		return b;
	}

	/// <summary>
	/// Scene 2 built for the current tower under the TAP scheme, and the run started with a press
	/// once the play prompt allows it.
	/// </summary>
	internal static GameScene Start()
	{
		PlayerInput.controlScheme = ControlScheme.TAP;
		GameScene s = GameScene.Build();
		Assert.True(GameScene.RunUntil(Ready, 5f));
		SceneParts.Press(right, 1);
		return s;
	}

	static bool Ready()
	{
		return PlayerInput.allowPlayerInput && InputManager.allowInput;
	}

	/// <summary>
	/// The remaining penguins start in turn and run into the block.
	/// </summary>
	internal static void DieAll(Player p)
	{
		while (GameState.penguinCount > 0)
		{
			Assert.True(GameScene.RunUntil(() => p.alive && Ready(), 3f));
			SceneParts.Press(right, 1);
			Assert.True(GameScene.RunUntil(() => !p.alive, 2f));
		}
	}

	/// <summary>
	/// A 1x1 block standing on level 0's floor at x.
	/// </summary>
	internal static GameObject Block(int layer, float x)
	{
		GameObject go = new GameObject("block");
		go.layer = layer;
		go.transform.position = new Vector3(x, -12.5f, 0f);
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// An enemy that stands still, without coins or ragdoll, in such a block.
	/// </summary>
	static Enemy Enemy(float x)
	{
		GameObject go = Block(CollisionLayers.Enemy, x);
		go.SetActive(false);
		Enemy e = go.AddComponent<Enemy>();
		e.enemyRenderer = go.AddComponent<MeshRenderer>();
		e.anim = go.AddComponent<Animation>();
		e.colliders = new Collider[0];
		e.rigidbodies = new Rigidbody[0];
		GameObject coin = EngineHost.CreatePrefab("dropCoin");
		coin.AddComponent<MeshFilter>();
		e.dropCoin = coin.AddComponent<DropCoin>();
		go.SetActive(true);
		return e;
	}
}
