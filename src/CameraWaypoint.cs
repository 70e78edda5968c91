/*
 * Marks a camera stop in the editor. It copies position and size from serialized data and draws an
 * icon, plus the view frame when selected.
 */
using UnityEngine;

public class CameraWaypoint : MonoBehaviour 
{
	public bool useDefaultSize;
	public float size;

	public void LoadFromData(SerializedCameraWaypoint waypoint)
	{
		useDefaultSize = waypoint.useDefaultSize;
		size = waypoint.size;
		this.transform.localPosition = waypoint.position;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "Camera_Icon");
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(this.transform.position.x, 15, 0), new Vector3(this.transform.position.x, -15, 0));

		// The default height is 14; otherwise size is doubled, so size 5 gives a height of 10.
		float height = (useDefaultSize) ? 14f : this.size * 2;

		Gizmos.matrix = this.transform.localToWorldMatrix;

		Gizmos.DrawWireCube(Vector3.zero, new Vector3(height * 1.778f, height, 0.1f));
	}
}
