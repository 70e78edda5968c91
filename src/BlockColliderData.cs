/*
 * Holds one collider box or ramp and merges a vertically touching box of equal x and width into
 * it.
 */
using UnityEngine;

public class BlockColliderData
{
	public bool ramp;

	public Vector3 position;
	public Vector3 scale;
	public byte direction;

	public BlockColliderData(){}

	public bool Merge(BlockColliderData other)
	{
		if(ramp)
			return false;

		if(other.ramp)
			return false;

		if(other.position.x != position.x)
			return false;

		if(other.scale.x != scale.x)
			return false;

		float dist = Mathf.Abs(other.position.y - position.y);
		// The allowed gap is half of each height plus 0.1, so heights 2 and 1 allow 1.6.
		float size = (scale.y * 0.5f) + (other.scale.y * 0.5f) + 0.1f;

		if(dist > size)
			return false;

		scale.y += other.scale.y;
		if(other.position.y > position.y)
			position.y += other.scale.y * 0.5f;
		else
			position.y -= other.scale.y * 0.5f;

		return true;
	}
}
