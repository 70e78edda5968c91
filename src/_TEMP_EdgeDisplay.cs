/*
 * Holds inspector settings for a clipping plane and exclusion bounds, with no behaviour of its
 * own.
 */
using UnityEngine;

public class _TEMP_EdgeDisplay : MonoBehaviour {
	
	public bool showClippingPlane;
	public Vector3 clippingPlaneCenter;
	
	public Bounds[] exclusionBounds;

}
