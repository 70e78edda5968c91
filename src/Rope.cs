using UnityEngine;

/// <summary>
/// A rope hanging from this object's position. Touching it hangs the player on it
/// (Player.HitRope); Player then passes its intended position to Swing every frame, which keeps
/// it on the circle of the rope's length until the player swings past releaseAngle on the far
/// side.
/// </summary>
public class Rope : SaveableObject
{
	/// <summary>
	/// Degrees from straight down, on the side the player moves to, where the rope lets go.
	/// </summary>
	public float releaseAngle = 60f;

	protected float _length;

	protected virtual void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player == null)
			return;

		_length = Vector3.Distance(other.transform.position, _transform.position);
		player.HitRope(this);
	}

	/// <summary>
	/// Moves position onto the rope's reach. Returns false when the rope lets go; position is then
	/// left as it was.
	/// </summary>
	public bool Swing(ref Vector3 position)
	{
		Vector3 pivot = _transform.position;
		Vector3 offset = position - pivot;
		offset.z = 0f;

		// The player always runs right, so the far side is the right.
		if (offset.x > 0f && Vector3.Angle(Vector3.down, offset) >= releaseAngle)
			return false;

		if (offset.magnitude > _length)
		{
			offset = offset.normalized * _length;
			position = new Vector3(pivot.x + offset.x, pivot.y + offset.y, position.z);
		}

		return true;
	}
}
