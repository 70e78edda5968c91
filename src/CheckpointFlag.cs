/*
 * Flag whose Open clip is parked at its first frame shortly after recycling and plays when
 * HitCheckpoint sets its speed to one.
 */
using UnityEngine;
using System.Collections;

public class CheckpointFlag : RecycleableObject
{
	public Animation openAnimation;

	public override void OnRecycled()
	{
		base.OnRecycled();
		StartCoroutine(ResetAnimation());
	}

	public void HitCheckpoint()
	{
		openAnimation["Open"].speed = 1.0f;
		SFXManager.PlaySound("checkpoint");
	}

	protected IEnumerator ResetAnimation()
	{
		yield return 2;

		openAnimation["Open"].time = 0.0f;
		openAnimation["Open"].speed = 0.0f;
		openAnimation.Play("Open");
	}
}
