/*
 * Enemy that swims along a path, faces its travel direction and jumps on cue. On death it either
 * rises out of view and frees itself or falls as a ragdoll.
 */
using UnityEngine;
using System.Collections;

public class PiranhaEnemy : Enemy
{
	public const string SWIM = "Swim";
	public const string JUMP = "Jump";
	public const string SQUASH = "Squash";
	
	public override bool Kill(Vector3 velocity, bool player = true)
	{
		// Player kills only count while the power beak is active.
		if (!GameState.powerBeak && player) return false;
		if (!base.Kill(velocity,player)) return false;
		
		// Inside water or below the water height it plays the squash rise; otherwise it flies off
		// with the kill velocity.
		if (GameState.WaterAtPosition(_transform.position) || _transform.position.y < GameState.waterHeight)
			StartCoroutine(PlayDeath());
		else
			Ragdoll(velocity);
		
		return true;
	}
	
	protected override void OnStateChanged(PathMoverPointAction p, float delay, bool reverse)
	{
		base.OnStateChanged(p, delay, reverse);
		
		if (!gameObject.activeInHierarchy) return;
		
		if (reverse) _transform.right = Vector3.left;
		else _transform.right = Vector3.right;
		
		// Stops any delayed jump queued by the previous path segment before starting this one.
		StopAllCoroutines();
		
		switch (p)
		{
			case PathMoverPointAction.WALK:
				if (!anim.IsPlaying(SWIM))
					anim.Play(SWIM,PlayMode.StopAll);
				if (delay > 0f)
					StartCoroutine(PlayDelayed(JUMP,delay,SWIM));
				break;
			case PathMoverPointAction.FALL:
				if (!anim.IsPlaying(SWIM))
					anim.Play(SWIM,PlayMode.StopAll);
				if (delay > 0f)
					StartCoroutine(PlayDelayed(JUMP,delay,SWIM));
				break;
			case PathMoverPointAction.JUMP:
				anim[JUMP].normalizedTime = 0f;
			
				anim.Play(JUMP,PlayMode.StopAll);
				anim.PlayQueued(SWIM,QueueMode.CompleteOthers,PlayMode.StopAll);
				break;
		}
	}
	
	protected IEnumerator PlayDelayed(string clip0, float delay, string clip1 = null)
	{
		yield return new WaitForSeconds(delay);
		// Skips the clips if animation was disabled during the wait.
		if (!anim.enabled) yield break;
		
		anim.Play(clip0,PlayMode.StopAll);
		if (!string.IsNullOrEmpty(clip1)) anim.PlayQueued(clip1,QueueMode.CompleteOthers,PlayMode.StopAll);
	}
	
	protected IEnumerator PlayDeath()
	{
		anim.Play(SQUASH, PlayMode.StopAll);
		
		// Rises two units per second for 1.5 seconds, three units in all, before freeing.
		float t = Time.time + 1.5f;
		
		while (Time.time < t)
		{
			_transform.position += new Vector3(0f,2f * Time.deltaTime,0f);
			yield return 0;
		}
		
		Free();
	}
}
