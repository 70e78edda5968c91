/*
 * Moves a point back and forth along a path built from the child positions, and draws both the
 * path and the point as gizmos.
 */
using UnityEngine;

public class _TEMP_PathTest : MonoBehaviour {
	
	protected Vector4[] path;
	
	protected Vector3 point;
	
	private void Awake(){
		path = new Vector4[transform.childCount];
		int i = 0;
		foreach(Transform t in transform){
			path[i] = t.position;
			i++;
		}
	}
	
	private void Update(){
		float per = (Time.time * 0.1f) - Mathf.Floor(Time.time * 0.1f);
		// The fraction repeats every 10 seconds and is folded here into a 1-0-1 ping-pong; at 2.5
		// s it is 0.25, which gives 0.5.
		per = Mathf.Abs(per * 2.0f - 1.0f);
		Vector3 p = PathUtils.PointOnPath(path, per);
		
		point = p;
	}
	
	private void OnDrawGizmos(){
		if(path == null){
			return;
		}
		Gizmos.color = Color.white;
		PathUtils.DrawPathDots(path);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(point, 0.5f);
	}
	
}
