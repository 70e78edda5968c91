using UnityEngine;

/// <summary>
/// Singleton that animates every pickup of the loaded levels in one Update: it bobs and spins the
/// registered collectibles and turns the shared coin mesh.
/// </summary>
public class CollectibleAnimator : MonoBehaviour
{
	public static CollectibleAnimator instance { get; protected set; }

	/// <summary>
	/// Creates the animator unless one exists (a destroyed one counts as none).
	/// </summary>
	public static void Init()
	{
		if (instance)
			return;

		GameObject go = new GameObject("_CollectibleAnimator");
		instance = go.AddComponent<CollectibleAnimator>();
	}

	/// <summary>
	/// Degrees per second about y.
	/// </summary>
	public float spinSpeed = 90f;
	public float bobHeight = 0.15f;
	/// <summary>
	/// Bobs per second.
	/// </summary>
	public float bobSpeed = 0.5f;

	protected GRList<Collectible> _collectibles;

	void Awake()
	{
		instance = this;
		_collectibles = new GRList<Collectible>(100);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void Add(Collectible c)
	{
		if (!_collectibles.Contains(c))
			_collectibles.Add(c);
	}

	public void Remove(Collectible c)
	{
		_collectibles.Remove(c);
	}

	void Update()
	{
		float time = Time.time;
		CoinMeshAnimator.Animate(time);

		Quaternion spin = Quaternion.AngleAxis(time * spinSpeed, Vector3.up);
		for (int i = 0; i < _collectibles.count; i++)
		{
			Collectible c = _collectibles[i];
			// Neighbours bob out of step: the phase moves on with the x position.
			float phase = (time * bobSpeed + c.transform.position.x * 0.05f) * Mathf.PI * 2f;
			c.Animate(Mathf.Sin(phase) * bobHeight, spin);
		}
	}
}
