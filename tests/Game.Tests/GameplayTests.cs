using UnityEngine;
using Xunit;

/// <summary>
/// J3, J4, J5, J9, J24: a run in scene 2 on the normal tower Arctic_0 (two playable levels and the
/// finish; level 0 holds six coins, the letter and a chest, level 1 three coins), driven by the
/// mouse under the TAP control scheme: a press on the right half jumps, one held on the left half
/// ducks.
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
	public void RecordingIsOffWhereUnsupportedAndFollowsTheRunWhereItRuns()
	{
		GameScene.Launch();
		GRVideoRecording.record = true;
		ProgressKeeper.worldRegistry[1][3].SetDeaths(0);
		Assert.True(ProgressKeeper.recordingUnlocked);
		GameScene s = Start();
		Assert.False(Recorder.recording);
		Assert.False(RecordButton().gameObject.activeSelf);

		// A device that records: the run's start began a recording.
		Recorder.recording = true;
		Player p = s.player;
		GameObject block = Block(CollisionLayers.Obstacle, -55f);
		Assert.True(GameScene.RunUntil(() => p.alive && p.state == PlayerState.WAITING, 3f));
		Assert.True(Recorder.recording);
		Assert.True(Recorder.paused);
		Object.Destroy(block);
		SceneParts.Press(right, 1);
		Assert.False(Recorder.paused);
		Assert.True(GameScene.RunUntil(() => GameState.towerFinished, 60f));
		Assert.False(Recorder.recording);
	}

	/// <summary>
	/// The switch the player turns recording on with, after its first frame.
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
		Assert.True(b.selected);
		return b;
	}

	/// <summary>
	/// The recorder's state, which GRVideoRecording keeps to itself.
	/// </summary>
	class Recorder : GRVideoRecording
	{
		public static bool recording
		{
			get { return _recording; }
			set { _recording = value; }
		}

		public static bool paused
		{
			get { return _paused; }
		}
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
