using UnityEngine;

/// <summary>
/// One point of a player path drawn in the level editor, local to its PlayerPathData. It is not
/// written as is: EditableLevel turns the points into PlayerPathPoints of the start points.
/// </summary>
[System.Serializable]
public struct PathPoint
{
	public PointAction action;
	public Vector3 position;
}
