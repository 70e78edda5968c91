using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J6-J8: the towers other than a plain normal run, each through ManagerSetup in scene 2: the
/// challenge tower and a tower challenge, the world-0 intro with its tutorial, the bonus level.
/// </summary>
public class TowerKindTests
{
	static readonly Vector3 anyPress = new Vector3(900f, 320f, 0f);

	[Fact]
	public void ChallengeTowerIsRunByTheRewardPenguinWithEndlessLivesAndItsEndClaimsTheReward()
	{
		GameScene.Launch();
		TowerData tower = GameState.currentWorld.towers[7];
		GameState.currentTower = tower;
		ChallengeReward reward = tower.challengeReward;
		GameScene s = GameScene.Build();
		Assert.IsType<ChallengeManager>(ManagerBase.instance);
		Assert.Equal(1, GameState.penguinCount);

		// An obstacle in the way kills the one penguin; it comes back at the start all the same.
		Assert.True(GameScene.RunUntil(delegate { return PlayerInput.allowPlayerInput; }, 10f));
		SceneParts.Press(anyPress, 1);
		GameObject spike = new GameObject("spike");
		spike.layer = CollisionLayers.Obstacle;
		spike.AddComponent<BoxCollider>();
		spike.transform.position = s.player.transform.position + new Vector3(5f, 0.5f, 0f);
		Assert.True(GameScene.RunUntil(delegate { return !s.player.alive; }, 2f));
		Object.Destroy(spike);
		Assert.True(GameScene.RunUntil(delegate { return s.player.alive && s.player.state == PlayerState.WAITING; }, 5f));
		Assert.Equal(1, GameState.penguinCount);
		Assert.Equal(1, GameState.deathCount);

		SceneParts.Press(anyPress, 1);
		Assert.True(GameScene.RunUntil(delegate { return UIChallengeEnd.instance.panel.shown; }, 40f));
		Assert.Equal(1, reward.hat.owned);
		Assert.Equal(1, reward.torso.owned);
		Assert.Equal(1, reward.accessory.owned);
		Assert.Equal(1, reward.skin.owned);
		Assert.True(tower.passed);
		Assert.Equal(1, tower.lowDeaths);

		s.ui.OnMenuButtonClicked();
		Assert.True(GameScene.RunUntil(delegate { return Application.loadedLevel == 1; }, 5f));
	}

	[Fact]
	public void AMetTowerChallengeIsCompletedAtTheEndOfTheTowerAndSaved()
	{
		GameScene.Launch();
		TowerData tower = GameState.currentTower;
		// The tower's challenges open once its artifact is complete.
		foreach (string id in new List<string>(tower.artifacts.Keys))
			tower.CollectArtifactPiece(id);
		Challenge challenge = tower.currentChallenge;
		Assert.Equal(ChallengeType.COINS, challenge.type);
		GameScene.Build();

		Assert.True(GameScene.RunUntil(delegate { return PlayerInput.allowPlayerInput; }, 10f));
		SceneParts.Press(anyPress, 1);
		Assert.True(GameScene.RunUntil(delegate { return GameState.towerFinished; }, 40f));
		Assert.Equal(ChallengeStatus.COMPLETED, challenge.status);
		Assert.True(GameScene.RunUntil(delegate { return Application.loadedLevel == 1; }, 40f));
		Assert.Equal(1, tower.completedChallenges);
		Assert.Equal(ChallengeType.DEATHS, tower.currentChallenge.type);

		TestEngine.Restart(Application.persistentDataPath);
		AdventureBeaksIAP.Initialize();
		ProgressKeeper.Initialize();
		Assert.Equal(1, ProgressKeeper.worldRegistry[1][0].completedChallenges);
	}

	[Fact]
	public void IntroShowsItsTutorialMessagesAndGestureAndFinishingMarksTheTutorialComplete()
	{
		GameScene.Launch();
		GameState.currentWorld = ProgressKeeper.worldRegistry[0];
		TowerData tower = GameState.currentWorld[0];
		GameState.currentTower = tower;
		GameScene s = GameScene.Build();
		Assert.IsType<TutorialManager>(ManagerBase.instance);
		Assert.False(tower.tutorialComplete);
		UITutorialManager messages = UITutorialManager.instance;
		AnimateShownHidden swipeUp = UITutorialGestures.instance.gestures[(int)GestureType.SWIPEUP];

		// The sign's first message waits for its dismiss button, then a press starts the run.
		Assert.True(GameScene.RunUntil(delegate { return messages.bubble.shown; }, 5f));
		Assert.Equal("Swipe up to jump!", messages.text.text);
		Dismiss(s, messages);
		Assert.True(GameScene.RunUntil(delegate { return PlayerInput.allowPlayerInput; }, 5f));
		SceneParts.Press(anyPress, 1);
		Assert.True(GameScene.RunUntil(delegate { return swipeUp.shown; }, 3f));

		// Level 1 stops on its sign's message.
		Assert.True(GameScene.RunUntil(delegate { return messages.bubble.shown; }, 10f));
		Assert.Equal("Swipe down to slide!", messages.text.text);
		Assert.Equal(1, GameState.index);
		Dismiss(s, messages);
		Assert.True(GameScene.RunUntil(delegate { return PlayerInput.allowPlayerInput; }, 5f));
		SceneParts.Press(anyPress, 1);
		Assert.True(GameScene.RunUntil(delegate { return Application.loadedLevel == 1; }, 20f));
		Assert.True(tower.tutorialComplete);
	}

	/// <summary>
	/// The bonus level's end: an obstacle on the band kills the running penguin, and three seconds
	/// later the game goes back to scene 0.
	/// </summary>
	[Fact]
	public void BonusLevelGoesBackToSceneZeroWhenThePenguinDies()
	{
		GameScene.Launch();
		GameState.currentTower = null;
		GameScene s = GameScene.Build();
		Assert.True(GameScene.RunUntil(delegate { return PlayerInput.allowPlayerInput; }, 5f));
		SceneParts.Press(anyPress, 1);
		GameObject spike = new GameObject("spike");
		spike.layer = CollisionLayers.Obstacle;
		spike.AddComponent<BoxCollider>();
		spike.transform.position = s.player.transform.position + new Vector3(5f, 0.5f, 0f);
		Assert.True(GameScene.RunUntil(delegate { return !s.player.alive; }, 2f));
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(GameScene.RunUntil(delegate { return Application.loadedLevel == 0; }, 4f));
	}

	/// <summary>
	/// The speech bubble's dismiss button, as the scene holds it (GameScene has none), tapped.
	/// </summary>
	static void Dismiss(GameScene s, UITutorialManager messages)
	{
		GameObject button = new GameObject("dismiss");
		button.layer = CollisionLayers.UI;
		button.transform.position = new Vector3(0f, 3f, 0f);
		button.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
		UIMessageButton b = button.AddComponent<UIMessageButton>();
		b.target = messages.gameObject;
		b.message = "Dismiss";
		SceneParts.Tap(s.hudCamera, button.transform.position);
		Object.Destroy(button);
	}
}
