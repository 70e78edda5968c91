/*
 * Casts a ray straight down from this object's local position onto a mesh once, and places the
 * indicator at the hit point.
 */
using UnityEngine;

public class _TEMP_Raycaster : MonoBehaviour {
	
	public MeshFilter filter;
	public Transform indicator;
	
	private void Awake(){
		Ray r = new Ray(transform.localPosition, Vector3.down);
		Vector3 pHit;
		RaycastUtils.RaycastMesh(r, filter.sharedMesh, out pHit);
		indicator.localPosition = pHit;
	}
}
