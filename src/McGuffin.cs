/*
 * Collectible statue that is hidden inside a tower unless the current challenge is a McGuffin one;
 * outside any tower it is left active. Collecting it plays its sound, unparents it, switches its
 * layers, disables its collider and passes it to the mission display.
 */
using UnityEngine;

public class McGuffin : Collectible
{
	public GameObject statueMesh;
	
	public override void OnLevelStarted(int startIndex)
	{
		base.OnLevelStarted(startIndex);
		
		if(GameState.currentTower == null) return;
		
		Challenge c = GameState.currentTower.currentChallenge;
		if(c == null || c.type != ChallengeType.MCGUFFIN)
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.layer = 10;
		statueMesh.layer = 10;
	}

	public override void Collect()
	{
		if(!CollectibleAnimator.instance) return;

		SFXManager.PlaySound("mcguffin", false, 0f, 0f, true);
		_transform.parent = null;
		gameObject.layer = 31;
		statueMesh.layer = 31;
		CollectibleAnimator.instance.Remove(this);
		collider.enabled = false;
		UIMissionDisplay.instance.CollectMcGuffin(_transform);
	}
}
