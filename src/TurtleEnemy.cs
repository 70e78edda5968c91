/*
 * Turtle enemy that ragdolls when killed mid-fall or mid-jump and otherwise plays a squash
 * animation, freeing itself afterwards in both cases. On path state changes it faces its direction
 * of travel and plays either land-then-walk or fall animations.
 */
using UnityEngine;

public class TurtleEnemy : Enemy 
{
	public const string WALK = "Walk";
	public const string FALL = "Fall";
	public const string LAND = "Land";
	public const string SQUASH = "Squash";
	
	public override bool Kill (Vector3 velocity, bool player = true)
	{
		// Does nothing more if the base kill refuses.
		if(!base.Kill(velocity, player)) return false;
		if(_action == PathMoverPointAction.FALL || _action == PathMoverPointAction.JUMP)
		{
			Ragdoll(velocity);
			StartCoroutine(DelayedFree(2));
		}
		else
		{
			anim.Play(SQUASH);
			// Freed one second after the squash clip ends.
			StartCoroutine(DelayedFree(anim[SQUASH].length + 1));
		}
		return true;
	}
	
	protected override void OnStateChanged(PathMoverPointAction p, float delay, bool reverse)
	{
		base.OnStateChanged (p, delay, reverse);
		_transform.right = reverse ? Vector3.left : Vector3.right;
		
		switch(p)
		{
			case PathMoverPointAction.WALK:
				// Land plays only when not already walking, and walk is queued to follow it.
				if(!anim.IsPlaying(WALK))
				{
					anim.Play(LAND, PlayMode.StopAll);
					anim.PlayQueued(WALK,QueueMode.CompleteOthers, PlayMode.StopAll);
				}
				break;
			case PathMoverPointAction.FALL:
				if(!anim.IsPlaying(FALL))
				{
					anim.Play(FALL, PlayMode.StopAll);
				}
				break;
		}
	}
}
