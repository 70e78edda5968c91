using UnityEngine;

/// <summary>
/// A level pickup. Its trigger collider detects the player and hands the pickup to
/// Player.HitCollectible, which calls Collect. While in a level it is bobbed (and, unless it shows
/// the shared coin mesh that spins by itself, spun) by CollectibleAnimator around the pose it
/// was loaded with.
/// </summary>
public class Collectible : SaveableObject
{
	protected Vector3 _restPosition;
	protected Quaternion _restRotation;
	protected bool _spins;

	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);

		// A pooled pickup may have been collected before, which switched its collider off.
		Collider c = collider;
		if (c != null)
			c.enabled = true;

		_restPosition = _transform.localPosition;
		_restRotation = _transform.localRotation;

		MeshFilter filter = GetComponent<MeshFilter>();
		_spins = filter == null || filter.sharedMesh != CoinMeshAnimator.mesh;

		if (CollectibleAnimator.instance)
			CollectibleAnimator.instance.Add(this);
	}

	public override void OnFree()
	{
		if (CollectibleAnimator.instance)
			CollectibleAnimator.instance.Remove(this);

		base.OnFree();
	}

	/// <summary>
	/// Takes the pickup out of the level: it stops animating, can't be hit again and goes back to
	/// its pool. Player.HitCollectible has already banked it.
	/// </summary>
	public virtual void Collect()
	{
		if (CollectibleAnimator.instance)
			CollectibleAnimator.instance.Remove(this);

		Collider c = collider;
		if (c != null)
			c.enabled = false;

		// A pickup placed in the editor's level (test play) belongs to no pool.
		if (recycler != null) Free();
		else gameObject.SetActive(false);
	}

	/// <summary>
	/// Called by CollectibleAnimator each frame: bob is the height above the rest position and spin
	/// the turn about y.
	/// </summary>
	public void Animate(float bob, Quaternion spin)
	{
		_transform.localPosition = _restPosition + new Vector3(0, bob, 0);
		if (_spins)
			_transform.localRotation = _restRotation * spin;
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		// A switched-off collider means the pickup is already taken (or being pulled by the magnet).
		Collider c = collider;
		if (c != null && !c.enabled)
			return;

		Player player = other.GetComponent<Player>();
		if (player == null)
			return;

		player.HitCollectible(this);
	}
}
