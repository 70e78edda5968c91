/*
 * One world region on the map; CheckSelected tests whether a camera position falls strictly inside
 * the bounds' x range in this object's local space.
 */
using UnityEngine;

public class UIMapWorld : MonoBehaviour
{
	public Bounds bounds;
	public Color darkColor;
	public Color lightColor;
	
	protected Transform _transform;

	public Vector3 position { get { return _transform.position; } }
	
	void Start()
	{
		_transform = transform;
	}
	
	public bool CheckSelected(Vector3 cameraPosition)
	{
		Vector3 pos = _transform.InverseTransformPoint(cameraPosition);
		
		return pos.x > bounds.min.x && pos.x < bounds.max.x;
	}
}
