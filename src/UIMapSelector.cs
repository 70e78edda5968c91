/*
 * Switches between a world-selection camera that swipes sideways across maps and each map's own
 * camera. A _selectedWorld of -1 means selection mode, in which LateUpdate drags the camera with
 * the touch or springs it toward maps[_releaseIndex]. A still tap picks the nearest map, and
 * SelectWorld tweens selectCamera's position, rotation and projection matrix onto that map's
 * camera. DeselectWorld does the reverse and only sets -1 once its tween finishes. The swipe
 * collider is enabled only in selection mode.
 */
using UnityEngine;

public class UIMapSelector : MonoBehaviour
{
	public Camera selectCamera;
	public UIMapManager[] maps;
	public GameObject selectorButton;
	public float springSpeed;
	
	/// <summary>
	/// -1 while in selection mode, otherwise an index into maps.
	/// </summary>
	protected int _selectedWorld;
	protected Matrix4x4 _source;
	protected Matrix4x4 _destination;
	protected Vector3 _selectCameraPosition;
	protected Vector3 _selectCameraRotation;
	protected Matrix4x4 _selectCameraMatrix;
	
	protected bool _touched;
	/// <summary>
	/// Map the camera springs toward when it is not touched.
	/// </summary>
	protected int _releaseIndex;
	protected Transform _cameraTransform;
	protected float _momentum;
	protected float _spring;
	protected Vector3 _initialTouchPosition;
	protected Vector3 _initialCameraPosition;
	protected Collider _collider;
	
	void Awake()
	{
		selectCamera.enabled = false;
		collider.enabled = false;
		_selectCameraPosition = selectCamera.transform.position;
		_selectCameraRotation = selectCamera.transform.eulerAngles;
		_selectCameraMatrix = selectCamera.projectionMatrix;
		_cameraTransform = selectCamera.transform;
		_collider = collider;
	}
	
	void Start()
	{
		// Starts inside a world, the current one or else 0, so LateUpdate stays idle until
		// DeselectWorld completes.
		if (GameState.currentWorld != null) {
			_selectedWorld = GameState.currentWorld.index;
		} else {
			_selectedWorld = 0;
		}
		_releaseIndex = _selectedWorld;
		maps[_selectedWorld].Select();
		maps[_selectedWorld].SnapCamera();
	}
	
	void LateUpdate()
	{
		if (_selectedWorld != -1) {
			return;
		}
		
		var move = Vector3.zero;
		if (_touched) {
			var touch = GetTouchPosition();
			// X offset of the current touch from the initial touch point; it also becomes momentum
			// in units per second.
			move = new Vector3(_initialTouchPosition.x - touch.x, 0, 0);
			_momentum = move.x / Time.deltaTime;
		} else {
			SpringToNearestElement();
			move = new Vector3(_spring, 0, 0);
		}
		
		_cameraTransform.position += move;
	}
	
	protected void OnPress(bool pressed)
	{
		_touched = pressed;
		if (_touched) {
			_initialTouchPosition = GetTouchPosition();
			_initialCameraPosition = _cameraTransform.position;
			_releaseIndex = -1;
			// Clearing the index first stops GetNearestIndex from skipping the previous target, so
			// every map is considered.
			_releaseIndex = GetNearestIndex(0);
		} else {
			// A release slower than 1 unit per second snaps to the nearest map; otherwise
			// GetNearestIndex picks the nearest other map ahead in the direction of motion.
			if (_momentum < 1.0f && _momentum > -1.0f) {
				_momentum = 0;
				_releaseIndex = -1;
				_releaseIndex = GetNearestIndex(0);
			} else {
				_releaseIndex = GetNearestIndex(_momentum);
			}
		}
	}
	
	protected void OnClick()
	{
		_touched = false;
		
		if (_momentum < 1.0f && _momentum > -1.0f) {
			_momentum = 0;
			_releaseIndex = -1;
			_releaseIndex = GetNearestIndex(0);
			
			// Selects only if the camera moved under 1 unit since the press, so a swipe that slows
			// down at its end does not select.
			if (Mathf.Abs(_initialCameraPosition.x - _cameraTransform.position.x) < 1.0f) {
				_selectedWorld = _releaseIndex;
				SelectWorld();
			}
		} else {
			_releaseIndex = GetNearestIndex(_momentum);
		}
	}
	
	public void SelectWorld()
	{
		// The map camera is snapped first so the tween targets its final pose; input switches to
		// it at once, and the map is selected only when the tween ends.
		maps[_selectedWorld].SnapCamera();
		var destinationCamera = maps[_selectedWorld].scroll.mapCamera;
		InputManager.mainCamera = destinationCamera;
		
		_source = _selectCameraMatrix;
		_destination = destinationCamera.projectionMatrix;
		
		var pos = destinationCamera.transform.position;
		var rot = destinationCamera.transform.eulerAngles;
		
		GoKitLite.instance.positionTo(selectCamera.transform, 0.5f, pos, 0.0f, GoKitLiteEasing.Quadratic.EaseInOut);
		GoKitLite.instance.rotationTo(selectCamera.transform, 0.5f, rot, 0.0f, GoKitLiteEasing.Quadratic.EaseInOut);
		GoKitLite.instance.customAction(selectCamera.transform, 0.5f, DoMatrixTransform, 0.0f, GoKitLiteEasing.Quintic.EaseInOut)
			.setCompletionHandler((obj) =>
			{
				selectCamera.enabled = false;
				maps[_selectedWorld].Select();
				selectorButton.SetActive(true);
			});
		
		collider.enabled = false;
	}
	
	public void DeselectWorld()
	{
		// selectCamera copies the map camera's pose and matrix so the switch is seamless, then
		// tweens to the selection pose above this map's x.
		maps[_selectedWorld].Deselect();
		var destinationCamera = maps[_selectedWorld].scroll.mapCamera;
		InputManager.mainCamera = selectCamera;
		
		_source = destinationCamera.projectionMatrix;
		_destination = _selectCameraMatrix;
		
		var pos = new Vector3(maps[_selectedWorld].transform.position.x, _selectCameraPosition.y, _selectCameraPosition.z);
		
		destinationCamera.enabled = false;
		selectCamera.enabled = true;
		selectCamera.projectionMatrix = _source;
		selectCamera.transform.position = destinationCamera.transform.position;
		selectCamera.transform.rotation = destinationCamera.transform.rotation;
			
		GoKitLite.instance.positionTo(selectCamera.transform, 0.5f, pos, 0.0f, GoKitLiteEasing.Quadratic.EaseInOut);
		GoKitLite.instance.rotationTo(selectCamera.transform, 0.5f, _selectCameraRotation, 0.0f, GoKitLiteEasing.Quadratic.EaseInOut);
		GoKitLite.instance.customAction(selectCamera.transform, 0.5f, DoMatrixTransform, 0.0f, GoKitLiteEasing.Quintic.EaseInOut)
			.setCompletionHandler((obj) =>
			{
				_selectedWorld = -1;
			});
		
		collider.enabled = true;
		selectorButton.SetActive(false);
	}
	
	/// <summary>
	/// Interpolates all 16 matrix entries separately by the tween's eased t.
	/// </summary>
	protected void DoMatrixTransform(Transform tran, float t)
	{
		Matrix4x4 mat = Matrix4x4.identity;
		for (int ii = 0; ii < 16; ++ii) {
			mat[ii] = Mathf.Lerp(_source[ii], _destination[ii], t);
		}
		
		selectCamera.projectionMatrix = mat;
	}

	protected void SpringToNearestElement()
	{
		float delta = maps[_releaseIndex].transform.position.x - _cameraTransform.position.x;
		// Step is distance times springSpeed times deltaTime, clamped so it cannot overshoot:
		// distance 10, speed 5 and dt 0.02 give 1; steps under 0.01 count as zero.
		float spring = Mathf.Clamp(delta * springSpeed * Time.deltaTime, -Mathf.Abs(delta), Mathf.Abs(delta));
		if (spring < 0.01f && spring > -0.01f) {
			spring = 0;
		}
		// Momentum is quartered whenever the spring reverses direction.
		if (_spring != 0 && Mathf.Sign(_spring) != Mathf.Sign(spring)) {
			_momentum *= 0.25f;
		}
		
		_spring = spring;
	}
	
	protected int GetNearestIndex(float dir)
	{
		float closest = float.MaxValue;
		int index = -1;
		for (int ii = 0; ii < maps.Length; ++ii) {
			if (ii == _releaseIndex) {
				continue;
			}
			var diff = _cameraTransform.position.x - maps[ii].transform.position.x;
			// With a nonzero dir, maps on the trailing side are skipped, and the current target is
			// always skipped; if nothing qualifies, the target stays the same.
			if (dir != 0 && Mathf.Sign(diff) == Mathf.Sign(dir)) {
				continue;
			}
			diff = Mathf.Abs(diff);
			if (diff < closest) {
				closest = diff;
				index = ii;
			}
		}
		
		if (index < 0) {
			index = _releaseIndex;
		}
		
		return index;
	}
	
	protected Vector3 GetTouchPosition()
	{
		// Hits the swipe collider with the first input's ray, up to 100 units away.
		var ray = InputManager.inputs[0].mainRay;
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 100.0f);
		
		return hitInfo.point;
	}
}
