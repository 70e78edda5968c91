using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a normal tower: opens with the intro zoom, shows the pause button once the run starts and
/// banks the carried chests and artifact pieces as each level ends (coins are banked as they are
/// collected, UICoinBank.AddCoin). At the end of the tower the penguin stops, the result is
/// recorded on the tower, the banked chests are opened one by one, progress is saved and the menu
/// is loaded. A lost run ends in UIGameOver, which reports it.
/// </summary>
public class LevelManager : TowerManagerBase
{
	/// <summary>
	/// Seconds between the last banking and the stop: the last chests land meanwhile.
	/// </summary>
	public const float finishDelay = 2f;
	/// <summary>
	/// Seconds each treasure stays on show before it is collected.
	/// </summary>
	public const float treasureShowTime = 1f;

	/// <summary>
	/// The tower challenge set up for this run, or null.
	/// </summary>
	protected Challenge _challenge;

	public override void Restart()
	{
		base.Restart();
		_challenge = GameState.currentTower.currentChallenge;
		UICoinBank.instance.Restart();
		InGameUI.IntroGame();
	}

	protected override void StartGame()
	{
		base.StartGame();
		UIPauseButton.instance.Show(null);
	}

	protected override void FinishLevel()
	{
		int index = _levelIndex;
		base.FinishLevel();
		// The player's height matched no level end yet, so no level ended.
		if (_levelIndex == index) return;

		if (_towerOver)
		{
			_player.CollectCoinsAndArtifacts(() => StartCoroutine(DoFinishTower()));
		}
		else
		{
			_player.CollectCoinsAndArtifacts(null);
		}
	}

	protected IEnumerator DoFinishTower()
	{
		yield return new WaitForSeconds(finishDelay);
		_player.Stop();

		RecordTower();
		AdventureBeaksAds.FinishGamePreRecap();

		bool ready = false;
		InGameUI.EndGame(() => ready = true);
		while (!ready) yield return null;

		yield return StartCoroutine(OpenChests());

		ProgressKeeper.Save(true);
		AdventureBeaksAds.FinishGamePostRecap();
		InGameUI.LoadLevel(1);
	}

	/// <summary>
	/// The challenge is judged first: the results below can make a first pass unlock the tower's
	/// challenges, and only the challenge set up for this run may be completed.
	/// </summary>
	protected void RecordTower()
	{
		TowerData tower = GameState.currentTower;

		if (_challenge != null && _challenge.status == ChallengeStatus.COMPLETED)
		{
			tower.CompleteCurrentChallenge();
		}

		tower.SetCoins(UICoinBank.instance.collectedCoins);
		tower.SetDeaths(GameState.deathCount);
		tower.SetEnemies(GameState.killedEnemies);
		tower.Finish();
	}

	/// <summary>
	/// Opens the banked chests in the order they were banked: each lands on the finish level's
	/// floor, opens, shows its treasure, which is then collected, and goes back to its pool
	/// (EndOfLevelChest.FinishOpen marks it opened on the tower).
	/// </summary>
	protected IEnumerator OpenChests()
	{
		List<EndOfLevelChest> chests = UIChestBank.instance.chests;
		float floor = _levelStart.y;

		while (chests.Count > 0)
		{
			EndOfLevelChest chest = chests[0];
			chests.RemoveAt(0);

			Treasure treasure = null;
			chest.Select(floor, () => chest.Open((t, data) => treasure = t));
			while (treasure == null) yield return null;

			yield return new WaitForSeconds(treasureShowTime);

			bool collected = false;
			treasure.Collect(() => collected = true);
			while (!collected) yield return null;

			chest.FinishOpen();
		}
	}
}
