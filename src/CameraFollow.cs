/*
 * A side-scrolling perspective camera. Init sets its distance so the view is fixed to the static
 * height, rewrites the projection matrix's horizontal shift and vertical scale, and works out x
 * buffers that keep the frustum edges within ±60. Each LateUpdate moves to the followed point with
 * y clamped to ±15. When x passes the buffers, the horizontal shift is recomputed from where the
 * followed point projects. Flip mirrors the shift and the buffers, and setting transitioning
 * pauses tracking.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	public static float height = 7; //Change this value to adjust the sidescroller height
	
	public Transform follow;
	public bool transitioning;
	
	protected Transform _transform;
	protected Vector3 _offset;
	protected Matrix4x4 _originalMatrix;
	protected float _forwardBuffer;
	protected float _backBuffer;
	protected float _xOffset = .5f;
	
	private void Awake()
	{
		Init();
	}

	private void LateUpdate()
	{
		if (transitioning)
			return;

		// The camera's own z is kept, so only x and y follow the target.
		Vector3 target = new Vector3(follow.position.x, follow.position.y, _transform.position.z);
		target.y = Mathf.Clamp(target.y, -15, 15);

		float desiredX = Mathf.Clamp(target.x, _backBuffer, _forwardBuffer);

		if (desiredX != target.x)
		{
			_transform.position = new Vector3(desiredX, target.y, target.z);

			// Combines the projection from Init with the current view to get the followed point's
			// projected x, then sets the horizontal shift to _xOffset minus that x.
			Matrix4x4 mat = _originalMatrix * camera.worldToCameraMatrix;
			Vector3 playerPos = mat.MultiplyPoint(follow.position);
			float locX = playerPos.x;
			Matrix4x4 m = camera.projectionMatrix;
			m.m02 = _xOffset - locX;
			camera.projectionMatrix = m;
		}

		_transform.position = target;
	}

	public void Flip()
	{
		// The horizontal shift is negated, and the buffers swap and change sign. For example, a
		// back buffer of -40 and a forward buffer of 50 become -50 and 40.
		_xOffset = -_xOffset;
		Matrix4x4 m = camera.projectionMatrix;
		m.m02 = _xOffset;
		camera.projectionMatrix = m;

        float t = -_forwardBuffer;
        _forwardBuffer = -_backBuffer;
        _backBuffer = t;
	}

	public void Snap(Vector3 target)
	{
		// Uses the offset measured in Init, so the camera keeps its distance from the target.
		_transform.position = target + _offset;
	}

	public void Init()
	{
		// Solves height / tan(fov/2), the distance at which the view spans that height either side
		// of centre. With fov 60 and height 7, this is 7 / 1.732 ≈ 12.1.
		float desiredHeight = Mathf.Tan(Mathf.Deg2Rad * (90f - camera.fieldOfView * 0.5f)) * height;

		_transform = transform;
		
		_transform.position = new Vector3(follow.position.x, _transform.position.y, -(desiredHeight - 1));
		
		_offset = _transform.position - follow.position;
		_originalMatrix = camera.projectionMatrix;
		Matrix4x4 m = camera.projectionMatrix;
		// m02 shifts projected x, which places the followed point off centre.
		m.m02 = _xOffset;
		// m11 = desiredHeight / height, which works out to 1 / tan(fov/2).
		m.m11 = desiredHeight / height;
		camera.projectionMatrix = m;

		// Finds the left and right view edges at the follow distance, in camera-local x, after the
		// new projection has been applied.
		float worldRightX = _transform.InverseTransformPoint(camera.ViewportToWorldPoint(new Vector3(1f, 0f, desiredHeight))).x;
		float worldLeftX = _transform.InverseTransformPoint(camera.ViewportToWorldPoint(new Vector3(0f, 0f, desiredHeight))).x;
		
		// The camera x limits are set so the right edge never passes x = 60 and the left edge
		// never passes x = -60.
		_forwardBuffer = 60 - worldRightX;
		_backBuffer = -60 + Mathf.Abs(worldLeftX);
	}

	private void OnDrawGizmos()
	{
		// Editor-only drawing of the frustum: the near and far rectangles plus the four edges that
		// join them.
		Gizmos.color = Color.red;
		Vector3 topLeftFront = camera.ViewportToWorldPoint(new Vector3(0, 1, camera.nearClipPlane));
		Vector3 bottomLeftFront = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
		Vector3 topRightFront = camera.ViewportToWorldPoint(new Vector3(1, 1, camera.nearClipPlane));
		Vector3 bottomRightFront = camera.ViewportToWorldPoint(new Vector3(1, 0, camera.nearClipPlane));
		
		Vector3 topLeftBack = camera.ViewportToWorldPoint(new Vector3(0, 1, camera.farClipPlane));
		Vector3 bottomLeftBack = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.farClipPlane));
		Vector3 topRightBack = camera.ViewportToWorldPoint(new Vector3(1, 1, camera.farClipPlane));
		Vector3 bottomRightBack = camera.ViewportToWorldPoint(new Vector3(1, 0, camera.farClipPlane));
		
		Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
		
		Gizmos.DrawLine(topLeftFront, topRightFront);
		Gizmos.DrawLine(topRightFront, bottomRightFront);
		Gizmos.DrawLine(bottomRightFront, bottomLeftFront);
		Gizmos.DrawLine(bottomLeftFront, topLeftFront);
		
		Gizmos.DrawLine(topLeftBack, topRightBack);
		Gizmos.DrawLine(topRightBack, bottomRightBack);
		Gizmos.DrawLine(bottomRightBack, bottomLeftBack);
		Gizmos.DrawLine(bottomLeftBack, topLeftBack);
		
		Gizmos.DrawLine(topLeftFront, topLeftBack);
		Gizmos.DrawLine(bottomLeftFront, bottomLeftBack);
		Gizmos.DrawLine(topRightFront, topRightBack);
		Gizmos.DrawLine(bottomRightFront, bottomRightBack);
	}
}
