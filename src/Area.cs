/*
 * Stores local-space bounds and returns their center, or a random point inside them, in world
 * space.
 */
using UnityEngine;

public class Area : MonoBehaviour
{
    public Bounds bounds;

    public Vector3 center
    {
        get
        {
            return transform.TransformPoint(bounds.center);
        }
    }

    public Vector3 RandomInBounds()
    {
        return transform.TransformPoint(VectorUtils.RandomInBounds(bounds));
    }
}
