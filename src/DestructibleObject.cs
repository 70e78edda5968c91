/*
 * Base for breakable blocks; the default Destroy ignores the hit and just frees the object.
 */
using UnityEngine;

public class DestructibleObject : BlockObject
{
    public DestructibleType type;

    public virtual void Destroy(Vector3 position, Vector3 velocity)
    {
        Free();
    }
}
