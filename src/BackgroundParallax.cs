/*
 * Moves this object along x by a fraction of the camera's offset from a center point. For example,
 * a center x of 0, camera x of 10 and moveScale of 0.2 give x = 2.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour 
{
	public float moveScale;
	
	protected Vector3 _center;
	protected Transform _camera;
	protected Transform _transform;
	
	public Vector3 center
	{
		get { return _center; }
		set 
		{ 
			_center = value; 
			LateUpdate();
		}
	}
	
	void Awake()
	{
		_camera = Camera.main.transform;
		_transform = transform;
	}
	
	void LateUpdate()
	{
		_transform.position = new Vector3 (_center.x + (_camera.position.x - _center.x) * moveScale, _center.y, _center.z);	
	}
}
