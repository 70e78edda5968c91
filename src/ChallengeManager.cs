/*
 * Runs a challenge tower on top of TowerManagerBase: it resets the coin bank, intro and music on
 * restart, collects coins when a level finishes, rewards the tower's challenge penguin, and gives
 * level index 1 its own closing zoom. Finishing the tower waits six seconds, stops the player and
 * shows the challenge end screen.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ChallengeManager : TowerManagerBase 
{
	protected GRList<CameraPoint> _levelEndPoints;

	public override void Init(Player p, CameraFollowOrtho follow, Character c, MusicManager m, Material blockMat, Material lockMat, Material waterMat, Material waterTopMat) 
	{
		base.Init (p, follow, c, m, blockMat, lockMat, waterMat, waterTopMat);
		_levelEndPoints = new GRList<CameraPoint>(2);
	}

	public override void Restart() {
		base.Restart();
		UICoinBank.instance.Restart();
		InGameUI.IntroGame(null);
		_music.SetSection(4);
	}

	protected override void OnPlayerRun ()
	{		
		base.OnPlayerRun ();
	}

	protected override void SetPlayerToStart () {
		base.SetPlayerToStart ();
	}

	protected override void FinishLevel() {
		base.FinishLevel();
		_player.CollectCoinsAndArtifacts(null);
	}

	protected override void FinishTower () {
		base.FinishTower ();
		StartCoroutine(DoFinishChallenge());
	}

	protected IEnumerator DoFinishChallenge() {
		yield return new WaitForSeconds(6);
		//Stop camera, player, etc.
		_player.Stop();

		//Show UI displaying challenge completion 
		UIChallengeEnd.instance.Show();
	}

	protected override void StartGame() {
		base.StartGame();
		UIPauseButton.instance.Show(null);
	}

	protected override List<PenguinCustomizationBase> GetPenguins ()
	{
		List<PenguinCustomizationBase> reward = new List<PenguinCustomizationBase>(1);
		PenguinCustomizationBase p = new PenguinCustomizationBase(GameState.currentTower.challengeReward);
		reward.Add(p);
		return reward;
	}

	protected override void AssignCameraPoints() {
		// Level index 1 gets two points: positions -55 and -50 map to times 0.5 and 1, so the
		// camera holds size 10 until time 0.5 and then eases down to size 4 by time 1.
		if (_levelIndex == 1) {
			CameraPoint p1 = new CameraPoint();
			p1.position = -55;
			p1.size = 10;
			CameraPoint p2 = new CameraPoint();
			p2.position = -50;
			p2.size = 4;
			_levelEndPoints.Add(p1);
			_levelEndPoints.Add(p2);
			_cameraFollow.cameraPoints = _levelEndPoints;
		} else {
			base.AssignCameraPoints();
		}
	}
}
