/*
 * Makes a boulder roll visually as it moves along x, and kills or destroys what it touches.
 */
using UnityEngine;

public class Boulder : SaveableObject
{
	protected float _distanceMult;
	protected Vector3 _lastPosition;

	protected override void Awake()
	{
		base.Awake();

		// This is the reciprocal of the world-space circumference. For radius 0.5 and x scale 2,
		// the circumference is 2π ≈ 6.28, so travelling 6.28 units gives one full 360° turn.
		_distanceMult = 1f / ((collider as SphereCollider).radius * _transform.localScale.x * Mathf.PI * 2);

	}

	protected void LateUpdate()
	{
		float diff = _lastPosition.x - _transform.position.x;
		
		_transform.Rotate(Vector3.forward, diff * _distanceMult * 360, Space.Self);
		
		_lastPosition = _transform.position;
	}

	protected void OnTriggerEnter (Collider other)
	{
		int layer = other.gameObject.layer;

		if (layer == (int)Layer.Player)
		{
			// Objects on the Player layer are killed through their Enemy component with a push of
			// (10, 0, 0).
			other.GetComponent<Enemy>().Kill(new Vector3(10,0,0), false);
		}
		else if (layer == (int)Layer.SmallDynamicEvents)
		{
			DamagingObject d = other.GetComponent<DamagingObject>();

			if (d)
				d.Destroy(_transform.position, new Vector3(10,0,0));
		}
	}

	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);

		// Resetting here means the move made while loading does not show up as a spin on the first
		// frame.
		_lastPosition = _transform.position;
	}
}
