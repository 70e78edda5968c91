using UnityEngine;
using System.Collections;

public class TutorialManager : TowerManagerBase 
{
	protected override void OnDestroy ()
	{
		// Reaching the last level marks the tutorial tower finished when the manager is destroyed;
		// checked before the base exits the tower that _towerOver reads.
		if(_towerOver) GameState.currentTower.Finish();
		base.OnDestroy();
	}
	
	public override void Init (Player p, CameraFollowOrtho follow, Character c, MusicManager m, Material blockMat, Material lockMat, Material waterMat, Material waterTopMat)
	{
		base.Init (p, follow, c, m, blockMat, lockMat, waterMat, waterTopMat);
		PlayerInput.allowPlayerInput = true;
	}
	
	public override void Restart ()
	{
		base.Restart ();
		UICoinBank.instance.Restart();
		InGameUI.IntroGame();
	}
	
	protected override void FinishLevel ()
	{
		base.FinishLevel ();
		_player.CollectCoinsAndArtifacts();
	}
	
	protected override void FinishTower ()
	{
		base.FinishTower ();
		StartCoroutine(DoFinishTutorial());
	}
	
	protected IEnumerator DoFinishTutorial()
	{
		// Waits four seconds for the finish effects before loading scene one.
		yield return new WaitForSeconds(4);
		Application.LoadLevel(1);
	}
	
	protected override void StartGame ()
	{
		base.StartGame ();
		_player.RefreshMagnet();
	}
}
