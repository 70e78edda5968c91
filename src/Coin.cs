/*
 * Coin collectible that shares one animated mesh and raises the pickup pitch for quick successive
 * pickups.
 */
using UnityEngine;

public class Coin : Collectible
{
	protected static float _pitch;
	protected static float _lastCollectionTime;
	
	public int amount = 1;

	public override void OnAdd(ObjectRecycler r, RecycleableObject prefab, System.Collections.Generic.LinkedListNode<RecycleableObject> node)
	{
		base.OnAdd(r, prefab, node);

		GetComponent<MeshFilter>().sharedMesh = CoinMeshAnimator.mesh;
	}

	public override void Collect()
	{
		base.Collect();
		
		// Pitch state is static across all coins: pickups within half a second go 1.0, 1.05, 1.10,
		// and a longer gap resets to 1.0.
		if(Time.time - _lastCollectionTime > 0.5f)
			_pitch = 1.0f;
		else
			_pitch += 0.05f;
		
		_lastCollectionTime = Time.time;
		
		SFXManager.PlaySoundPitched("coin", false, 0.0f, _pitch);
	}
}
