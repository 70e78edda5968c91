/*
 * Each LateUpdate, puts the object back at its starting offset from target and resets its rotation
 * to identity.
 */
using UnityEngine;

public class PositionConstraint : MonoBehaviour
{
	public Transform target;
	
	protected Transform _transform;
	protected Vector3 _offset;

	void Awake()
	{
		_transform = transform;
		_offset = _transform.position - target.position;
	}
	
	void LateUpdate()
	{
		_transform.rotation = Quaternion.identity;
		_transform.position = target.position + _offset;
	}
}
