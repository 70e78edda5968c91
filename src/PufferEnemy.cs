/*
 * Drives a path-following enemy's facing, its animation clips and its death. A player kill needs
 * an active power beak; a killed enemy in or below water floats up and is freed, and one elsewhere
 * ragdolls.
 */
using System.Collections;
using UnityEngine;

public class PufferEnemy : Enemy
{
	public const string SWIM = "Swim";

	public const string JUMP = "Poof_Swim";

	public const string SQUASH = "Death";

	/// <summary>
	/// Kills by anything other than the player skip the power beak check; the base Kill must also
	/// succeed.
	/// </summary>
	public override bool Kill(Vector3 velocity, bool player = true)
	{
		if (!GameState.powerBeak && player)
		{
			return false;
		}
		if (!base.Kill(velocity, player))
		{
			return false;
		}
		// In or below the water it rises 2 units per second for 1.5 seconds, about 3 units, and
		// then frees itself.
		if (GameState.WaterAtPosition(this._transform.position) || this._transform.position.y < GameState.waterHeight)
		{
			base.StartCoroutine(this.PlayDeath());
		}
		else
		{
			this.Ragdoll(velocity);
		}
		return true;
	}

	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);
		// Only an enemy already facing right is reset to swimming; the others keep their loaded
		// pose.
		if (this._transform.right != Vector3.right)
		{
			return;
		}
		this.anim.Play("Swim", PlayMode.StopAll);
		this._transform.forward = Vector3.right;
	}

	protected override void OnStateChanged(PathMoverPointAction p, float delay, bool reverse)
	{
		base.OnStateChanged(p, delay, reverse);
		if (reverse)
		{
			this._transform.forward = Vector3.left;
		}
		else
		{
			this._transform.forward = Vector3.right;
		}
		// Stopping coroutines cancels any pending PlayDelayed or PlayDeath before the new clip
		// starts.
		base.StopAllCoroutines();
		switch (p)
		{
		case PathMoverPointAction.WALK:
			if (!this.anim.IsPlaying("Swim"))
			{
				this.anim.Play("Swim", PlayMode.StopAll);
			}
			break;
		case PathMoverPointAction.FALL:
			if (!this.anim.IsPlaying("Swim"))
			{
				this.anim.Play("Swim", PlayMode.StopAll);
			}
			break;
		case PathMoverPointAction.JUMP:
			// Rewinds the puff clip so it replays from the start, then queues swimming after it.
			this.anim["Poof_Swim"].normalizedTime = 0f;
			this.anim.Play("Poof_Swim", PlayMode.StopAll);
			this.anim.PlayQueued("Swim", QueueMode.CompleteOthers, PlayMode.StopAll);
			break;
		}
	}

	protected IEnumerator PlayDelayed(string clip0, float delay, string clip1 = null)
	{
		yield return new WaitForSeconds(delay);
		if (!this.anim.enabled)
		{
			yield break;
		}
		this.anim.Play(clip0, PlayMode.StopAll);
		if (!string.IsNullOrEmpty(clip1))
		{
			this.anim.PlayQueued(clip1, QueueMode.CompleteOthers, PlayMode.StopAll);
		}
		yield break;
	}

	protected IEnumerator PlayDeath()
	{
		this.anim.Play("Death", PlayMode.StopAll);
		float t = Time.time + 1.5f;
		while (Time.time < t)
		{
			this._transform.position += new Vector3(0f, 2f * Time.deltaTime, 0f);
			yield return 0;
		}
		this.Free();
		yield break;
	}
}
