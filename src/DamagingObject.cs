using UnityEngine;

/// <summary>
/// A breakable level object that hurts: running into it breaks it and makes the player drop what
/// it carries (PlayerCollision), and a rolling boulder breaks it too (Boulder calls Destroy).
/// </summary>
public class DamagingObject : DestructibleObject
{
	protected override void Awake()
	{
		base.Awake();
		type = DestructibleType.DAMAGING;
	}
}
