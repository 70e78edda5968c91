/*
 * Scales the object in Awake by the camera's orthographic size over defaultHeight on each enabled
 * axis; size 10 over height 5 doubles it.
 */
using UnityEngine;

public class HeightScale : MonoBehaviour
{
	public Camera cam;
	public float defaultHeight;
	public bool xAxis = true;
	public bool yAxis = true;
	public bool zAxis = true;
	
	void Awake()
	{
		float scaleAdjust = cam.orthographicSize / defaultHeight;
		
		Vector3 scale = transform.localScale;
		
		if (xAxis)
		{
			scale.x *= scaleAdjust;
		}
		
		if (yAxis)
		{
			scale.y *= scaleAdjust;
		}
		
		if (zAxis)
		{
			scale.z *= scaleAdjust;
		}
		
		transform.localScale = scale;
	}
}
