/*
 * A pooled particle effect: each time it is taken from the pool it plays its ParticleSystem and
 * frees itself after the system's duration; on free it stops the system and detaches from any
 * parent. RequireComponent keeps the component present on the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class RecycleableParticle : RecycleableObject {
	
	protected ParticleSystem _particleSystem;
	
	public override void OnAdd(ObjectRecycler r, RecycleableObject prefab, System.Collections.Generic.LinkedListNode<RecycleableObject> node)
	{
		base.OnAdd(r, prefab, node);
		
		_particleSystem = GetComponent<ParticleSystem>();
		
		if (_particleSystem == null) {
			Debug.LogWarning("No particle system attached to recycleable particle");
		}
	}

	public override void OnRecycled()
	{
		base.OnRecycled();
	
		_particleSystem.Play();
		StartCoroutine(Deactivate());
	}
	
	public override void OnFree()
	{
		base.OnFree();
		_particleSystem.Stop();
		
		transform.parent = null;
	}	
	
	IEnumerator Deactivate()
	{
		// Waits the system's configured duration, then returns the object to its pool, which runs
		// OnFree and stops the system.
		yield return new WaitForSeconds(_particleSystem.duration);
		Free();
	}
}
