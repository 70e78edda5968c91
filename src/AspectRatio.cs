using UnityEngine;

/// <summary>
/// Screen shape a CameraWidthLockPerspective was laid out for: 3:2 or 16:9.
/// </summary>
public enum AspectRatio
{
	ASPECT32,
	ASPECT169
}
