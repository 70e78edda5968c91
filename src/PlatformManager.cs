/*
 * Declares analytic states, point actions and a platform record.
 */
using UnityEngine;

public enum StateAnalyticType
{
    GROUND,
    AIR,
	UNDERWATER
}

/// <summary>
/// NONE is 0, so a default PointAction means no action.
/// </summary>
public enum PointAction
{
    NONE,
    RUN,
    JUMP,
    ROLL,
    CANCEL,
    FALL,
    BOUNCE,
    SWIMFALL,
    SWIMJUMP,
    SWIMCANCEL
}

public struct PlatformData
{
    public Vector3 position;
    public int width;
};
