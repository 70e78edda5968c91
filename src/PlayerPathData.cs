/*
 * Serializable path and camera waypoint records; a level reads each path's position, points and
 * per-start-point flags, and waypoints order by x.
 */
using UnityEngine;

#pragma warning disable 0649
[System.Serializable]
public class PlayerPathData
{
	public string name;
	
	public Vector3 position;

	public GameObject fillObject;
	public float fillSpacing;

	public PathPoint[] points;

	public bool[] startPoints;
}

[System.Serializable]
public class SerializedCameraWaypoint : System.IComparable<SerializedCameraWaypoint>
{
	public Vector3 position;
	public bool useDefaultSize;
	public float size;

	/// <summary>
	/// Compares x alone, so waypoints with equal x rank equal whatever their size.
	/// </summary>
	public int CompareTo(SerializedCameraWaypoint p)
	{
		if (position.x == p.position.x)
			return 0;
		else if (position.x < p.position.x)
			return -1;
		else if (position.x > p.position.x)
			return 1;
		return 0;
	}
}
