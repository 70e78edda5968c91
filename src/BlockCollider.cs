/*
 * Saved collision box whose depth is forced to 4 after loading, drawn in the editor as a cube of
 * its scaled size.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class BlockCollider : SaveableScaled 
{
	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);
		
		Vector3 s = _transform.localScale;
		s.z = 4f;
		_transform.localScale = s;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
	}
}
