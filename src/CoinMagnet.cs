using UnityEngine;

/// <summary>
/// Child of the player that takes pickups while the player runs (Activate to Deactivate).
/// Chests and artifact pieces within grabRadius are handed to Player.HitBankableObject. With the
/// coin magnet powerup (GameState.coinMagnet) coins and bankables within magnetRadius are pulled
/// in first, each held by an arc of the tesla ball, and handed over when they arrive: coins
/// through Player.HitCollectible. The powerup's look is TeslaBall and the character's MagnetEffect.
/// </summary>
public class CoinMagnet : MonoBehaviour
{
	public TeslaBall teslaBall;

	public float grabRadius = 1f;
	public float magnetRadius = 6f;
	/// <summary>
	/// Units per second at the start of a pull; it doubles every second of the pull.
	/// </summary>
	public float pullSpeed = 10f;
	/// <summary>
	/// A pulled object closer than this to the player is handed over.
	/// </summary>
	public float arriveDistance = 0.5f;

	protected Transform _transform;
	protected Player _player;
	protected bool _active;

	protected GRList<Transform> _pulled;
	protected GRList<float> _pullTimes;

	void Awake()
	{
		_transform = transform;
		_pulled = new GRList<Transform>(16);
		_pullTimes = new GRList<float>(16);

		for (Transform t = _transform; t != null && _player == null; t = t.parent)
			_player = t.GetComponent<Player>();
	}

	public void Activate()
	{
		_active = true;
	}

	/// <summary>
	/// Stops taking pickups; objects already on their way are handed over at once.
	/// </summary>
	public void Deactivate()
	{
		_active = false;

		while (_pulled.count > 0)
			HandOver(_pulled.count - 1);
	}

	/// <summary>
	/// The player died: bankables on their way go back home, coins on their way are still banked.
	/// </summary>
	public void DropBankables()
	{
		_active = false;

		for (int i = _pulled.count - 1; i >= 0; i--)
		{
			BankableObject b = _pulled[i].GetComponent<BankableObject>();
			if (b == null)
			{
				HandOver(i);
				continue;
			}

			Release(i);
			b.Drop();
		}
	}

	void Update()
	{
		if (_active && _player != null)
			FindPickups();

		MovePulled();
	}

	protected void FindPickups()
	{
		bool magnet = GameState.coinMagnet;
		Vector3 position = _transform.position;
		Collider[] hits = Physics.OverlapSphere(position, magnet ? magnetRadius : grabRadius, ~0);

		for (int i = 0; i < hits.Length; i++)
		{
			Collider hit = hits[i];
			// Taken, banked and already pulled pickups have their collider switched off.
			if (!hit.enabled)
				continue;

			BankableObject b = hit.GetComponent<BankableObject>();
			if (b != null)
			{
				if (magnet && Vector3.Distance(b.transform.position, position) > grabRadius)
					Pull(hit);
				else
					_player.HitBankableObject(b);
				continue;
			}

			if (magnet && hit.GetComponent<Coin>() != null)
				Pull(hit);
		}
	}

	protected void Pull(Collider c)
	{
		Transform t = c.transform;
		c.enabled = false;

		Coin coin = c.GetComponent<Coin>();
		if (coin != null && CollectibleAnimator.instance)
			CollectibleAnimator.instance.Remove(coin);

		// Unparented, so a moving platform no longer carries it.
		t.parent = null;
		_pulled.Add(t);
		_pullTimes.Add(0f);

		if (teslaBall != null)
			teslaBall.AddTarget(t);
	}

	protected void MovePulled()
	{
		Vector3 target = _transform.position;
		for (int i = _pulled.count - 1; i >= 0; i--)
		{
			float time = _pullTimes[i] + Time.deltaTime;
			_pullTimes[i] = time;

			Transform t = _pulled[i];
			float step = pullSpeed * Mathf.Pow(2f, time) * Time.deltaTime;
			Vector3 offset = target - t.position;
			if (offset.magnitude <= Mathf.Max(step, arriveDistance))
			{
				HandOver(i);
				continue;
			}

			t.position += offset.normalized * step;
		}
	}

	protected void HandOver(int index)
	{
		Transform t = _pulled[index];
		Release(index);

		// Freed on the way (the level was reset): nothing to hand over.
		if (!t.gameObject.activeSelf)
			return;

		BankableObject b = t.GetComponent<BankableObject>();
		if (b != null)
		{
			_player.HitBankableObject(b);
			return;
		}

		Coin coin = t.GetComponent<Coin>();
		if (coin != null)
			_player.HitCollectible(coin);
	}

	protected void Release(int index)
	{
		if (teslaBall != null)
			teslaBall.RemoveTarget(_pulled[index]);

		_pulled.RemoveAt(index);
		_pullTimes.RemoveAt(index);
	}
}
