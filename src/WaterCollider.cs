/*
 * The editor gizmo draws the object's unit cube in blue through its transform, so the cube follows
 * its position, rotation and scale.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class WaterCollider : SaveableScaled
{
	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
	   	Gizmos.color = Color.blue;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
	}
}
