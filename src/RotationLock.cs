/*
 * Pins chosen world Euler axes to the values they had at Awake, rewriting them every frame after
 * other scripts have moved the object.
 */
using UnityEngine;

public class RotationLock : MonoBehaviour
{
    public bool lockX;
    public bool lockY;
    public bool lockZ;

    protected Transform _transform;
    protected Vector3 _defaultEulers;

    private void Awake()
    {
        _transform = transform;
        _defaultEulers = _transform.eulerAngles;
    }

    /// <summary>
    /// LateUpdate runs after all Update calls, so rotations applied there are corrected before
    /// rendering.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 eul = _transform.eulerAngles;
		
        if (lockX){eul.x = _defaultEulers.x;}
        if (lockY){eul.y = _defaultEulers.y;}
        if (lockZ){eul.z = _defaultEulers.z;}
		
        _transform.eulerAngles = eul;
    }
}
