/*
 * Each frame tilts the object about its local x axis so that its forward turns toward the main
 * camera, ignoring any sideways offset. The angle is recomputed in local space every frame.
 */
using UnityEngine;

public class UIMapBillboard : MonoBehaviour {

	private Transform _transform;

	void Awake () {

		_transform = transform;
	}

	void Update () {

		Camera camera = Camera.main;
		if (camera == null) return;
		
		Vector3 direction = _transform.InverseTransformPoint(camera.transform.position);
		direction.x = 0f;
		direction.Normalize();
		float angle = Vector3.Angle(direction, Vector3.forward);
		if (direction.y > 0f) angle = -angle;
		
		_transform.Rotate(Vector3.right, angle, Space.Self);
	}
}
