/*
 * A pooled sprite effect: each time it is taken from the pool it restarts its tk2d animation at
 * frame 0 and returns itself to the pool once the clip's running time has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecycleableEffect : RecycleableObject {
	protected tk2dSpriteAnimator effect;

	public override void OnAdd(ObjectRecycler r, RecycleableObject prefab, LinkedListNode<RecycleableObject> node)
	{
		base.OnAdd(r, prefab, node);
		
		effect = GetComponent<tk2dSpriteAnimator>();
		
		if (effect == null) {
			Debug.LogWarning("Effect not found on recycleable effect: "+gameObject.name);
		}
	}
	
	public override void OnRecycled()
	{
		base.OnRecycled();
		
		effect.PlayFromFrame(0);

		if (effect.CurrentClip == null || effect.CurrentClip.frames == null) { 
			Debug.Log("no clip!");
			return;
		}
		
		// Running time is frame count over frame rate; for example, 24 frames at 12 fps wait 2
		// seconds.
		float len = effect.CurrentClip.frames.Length / effect.CurrentClip.fps;

		StartCoroutine(DelayedFree(len));
	}
	
	public override void OnFree()
	{
		base.OnFree();
		transform.parent = null;
	}

	IEnumerator DelayedFree(float duration)
	{
		yield return new WaitForSeconds(duration);
		Free();
	}

}
