/*
 * Holds a trail and a material, and on wake caches its transform and starting position.
 */
using UnityEngine;

public class PenguinTrail : MonoBehaviour
{
	public MeshTrail trail;
	public Material material;
	
	protected Vector3 _lastPosition;
	
	protected Transform _transform;
	
	protected float t0;
	protected float t1;
	
	protected void Awake()
	{
		_transform = transform;
		_lastPosition = _transform.position;
	}
}
