/*
 * Moves a perspective map camera over a map collider. Dragging pans the camera, a two-finger pinch
 * changes its distance along its forward ray, and on release the motion passes to per-axis timers
 * and springs. Input arrives through the OnPress and OnClick messages, which keep a count of
 * presses. LateUpdate runs the touched path while that count is positive and the untouched path
 * otherwise, then records which world the camera is over. Each position step raycasts the same
 * collider: the view centre gives the look-at point, the four viewport edge midpoints give
 * _cameraBounds, and _scrollBounds is interpolated between minBounds and maxBounds by zoom. The
 * overlap between those two bounds decides whether motion coasts freely or springs back.
 */
using UnityEngine;

public class UIMapScroll : MonoBehaviour
{
	public UIMapManager manager;
	public Camera mapCamera;
	/// <summary>
	/// Scroll limits at the closest and farthest zoom; CalculateCameraBounds interpolates between
	/// minBounds and maxBounds by the zoom fraction.
	/// </summary>
	public Bounds minBounds;
	public Bounds maxBounds;
	/// <summary>
	/// Resting range of the camera distance; a pinch can overshoot either end by up to 15 units
	/// before the pinch spring pulls it back.
	/// </summary>
	public float minPinchDistance;
	public float maxPinchDistance;
	public UIMapWorld[] worlds;
	
	protected Transform _transform;
	protected Transform _cameraTransform;
	protected Collider _collider;
	protected Vector3 _inputPosition;
	protected Vector3 _inputDelta;
	protected Bounds _scrollBounds;
	protected Vector3 _inputVelocity;
	/// <summary>
	/// Number of presses currently down, raised and lowered by OnPress and lowered by OnClick; zero
	/// selects the untouched update path.
	/// </summary>
	protected int _pressCount;
	/// <summary>
	/// Set by SelectPoint; while true, a running timer keeps going to its target even when the view
	/// overlaps the scroll bounds.
	/// </summary>
	protected bool _levelSelected;
	/// <summary>
	/// Tween ids passed to GoKitLite stopTween when a new press begins.
	/// </summary>
	protected int _centerAnim;
	protected int _zoomAnim;
	protected float _cameraDistance;
	protected float _cameraVelocity;
	protected float _pinchDistance;
	protected float _pinchMultiplier;
	protected ScrollTimer _xTimer;
	protected ScrollTimer _zTimer;
	protected ScrollTimer _pinchTimer;
	protected ScrollSpring _xSpring;
	protected ScrollSpring _zSpring;
	protected ScrollSpring _pinchSpring;
	protected Bounds _cameraBounds;
	protected int _selectedWorldIndex;
	protected Vector3 _centerPoint;
	
	public bool zoomedOut { get; protected set; }
	/// <summary>
	/// Zero at minPinchDistance and one at maxPinchDistance; with min 20 and max 60, a distance of
	/// 30 gives 0.25, and overshoot can push it outside 0..1.
	/// </summary>
	public float zoomPercent	{ get { return (_cameraDistance - minPinchDistance) / (maxPinchDistance - minPinchDistance); } }
	/// <summary>
	/// One-based index into worlds, set in LateUpdate; it keeps its last value while the camera is
	/// over no world.
	/// </summary>
	public int selectedWorld { get; protected set; }
	
	/// <summary>
	/// Camera distance starts as the length of the camera's forward ray to the map collider, and
	/// _centerPoint is the viewport centre used by the later centre raycasts.
	/// </summary>
	void Awake()
	{
		_xTimer = new ScrollTimer(1.0f);
		_zTimer = new ScrollTimer(1.0f);
		_pinchTimer = new ScrollTimer(0.5f);
		_xSpring = new ScrollSpring(10.0f);
		_zSpring = new ScrollSpring(10.0f);
		_pinchSpring = new ScrollSpring(40.0f);
		
		_cameraTransform = mapCamera.transform;
		_collider = collider;
		_transform = transform;
		
		float halfFOV = mapCamera.fieldOfView * 0.5f;
		_pinchMultiplier = 1.0f;
		
		var ray = new Ray(_cameraTransform.position, _cameraTransform.forward);
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		_cameraDistance = hitInfo.distance;
		
		_centerPoint = new Vector3(0.5f, 0.5f);
	}
	
	void LateUpdate()
	{
		if (_pressCount == 0) {
			UpdateUnTouched();
		} else {
			UpdateTouched();
		}
		
		// The first world whose local x range contains the camera wins, stored one-based.
		for (int ii = 0; ii < worlds.Length; ++ii) {
			if (worlds[ii].CheckSelected(_cameraTransform.position)) {
				selectedWorld = ii+1;
				break;
			}
		}
	}
	
	/// <summary>
	/// Two or more presses pinch; the drag anchor is resynced and the velocity zeroed so that
	/// lifting a finger afterwards does not fling the map.
	/// </summary>
	protected void UpdateTouched()
	{
		if (GetPinching()) {
			ApplyPinch(GetPinchDistance());
			_inputPosition = GetInputPosition();
			_inputVelocity = Vector3.zero;
		} else {
			CalculateCameraBounds();
			var newPosition = GetInputPosition();
			
			var overlap = BoundsOverlap();
			var boundsRestrictions = BoundsRestrictions();
			
			// Previous hit point minus current hit point, so the camera moves against the finger
			// and the touched map point stays under it.
			var delta = _inputPosition - newPosition;
			delta.y = 0;
			var newDelta = delta;
			
			// Past the scroll bounds a drag is damped to a quarter on x and a tenth on z, and
			// BoundsRestrictions stops it completely more than 5 units out.
			if (overlap.x != 0) {
				newDelta.x *= 0.25f;
			}
			if (overlap.z != 0) {
				newDelta.z *= 0.10f;
			}
			
			if (boundsRestrictions.x != 0) {
				newDelta.x = 0;
			}
			
			if (boundsRestrictions.z != 0) {
				newDelta.z = 0;
			}
			
			newDelta.y = 0;
			
			// Shifts the anchor by the part of the drag that was not applied, so next frame only
			// new finger motion counts: a 4-unit x drag damped to 1 moves _inputPosition.x by -3.
			_inputPosition += (newDelta - delta);
			// Total applied drag; SelectElement treats the press as a tap only if its squared
			// magnitude stays at or below 0.1.
			_inputDelta += newDelta;
			// Velocity in units per second; OnTouchStopped uses it to seed coasting.
			_inputVelocity = newDelta / Time.deltaTime;
			_cameraTransform.position += newDelta;
		}
	}
	
	/// <summary>
	/// With no touch, the pinch spring eases the distance toward max or min depending on zoomedOut,
	/// the camera is re-seated at that distance, and the centre hit point is then taken as the
	/// start of move.
	/// </summary>
	protected void UpdateUnTouched()
	{
		if (_pinchSpring.active) {
			float target = zoomedOut ? maxPinchDistance : minPinchDistance;
			_pinchSpring.position = _cameraDistance;
			_pinchSpring.target = target;
			_pinchSpring.Update();
			_cameraDistance = _pinchSpring.position;
		}
		
		UpdateCameraDistance();
		
		var ray = mapCamera.ViewportPointToRay(_centerPoint);
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		var overlap = BoundsOverlap();
		var move = hitInfo.point;
		
		// A running timer sets an absolute x; otherwise an active spring adds a step that drives
		// the overlap toward zero.
		if (!_xTimer.finished) {
			_xTimer.Update();
			move.x = _xTimer.position;
			// When coasting carries the view past the bounds and no level is selected, the timer's
			// velocity goes to the spring so the bounce-back continues smoothly.
			if (!_levelSelected) {
				if (overlap.x != 0) {
					_xSpring.Start(_xTimer.velocity);
					_xTimer.Stop();
				}
			}
			
		} else if (_xSpring.active) {
			_xSpring.position = overlap.x;
			_xSpring.target = 0;
			_xSpring.Update();
			move.x += _xSpring.delta;
		}
		
		if (!_zTimer.finished) {
			_zTimer.Update();
			move.z = _zTimer.position;
			if (!_levelSelected) {
				if (overlap.z != 0) {
					_zSpring.Start(_zTimer.velocity);
					_zTimer.Stop();
				}
			}
		} else if (_zSpring.active) {
			_zSpring.position = overlap.z;
			_zSpring.target = 0;
			_zSpring.Update();
			move.z += _zSpring.delta;
		}
		
		// Only the components changed from the centre hit point move the camera.
		_cameraTransform.position += (move - hitInfo.point);
	}
	
	/// <summary>
	/// Whenever the count is zero before this change, tweens, coasting, springs and any level
	/// selection are cleared and the map HUD is hidden.
	/// </summary>
	void OnPress(bool press)
	{
		if (_pressCount == 0) {
			GoKitLite.instance.stopTween(_centerAnim, false);
			GoKitLite.instance.stopTween(_zoomAnim, false);
			_xTimer.Stop();
			_zTimer.Stop();
			_xSpring.Stop();
			_zSpring.Stop();
			_cameraVelocity = 0;
			_levelSelected = false;
			manager.DeselectLevel();
			manager.SetMapHudEnabled(false);
		}

		_pressCount += press ? 1 : -1;
		
		if (_pressCount > 0) {
			_inputPosition = GetInputPosition();
			// A second press records the pinch baseline and makes _inputDelta large, so the
			// eventual release cannot count as a tap.
			if (_pressCount > 1) {
				_pinchDistance = GetPinchDistance();
				
				_inputDelta = new Vector3(10, 10, 10);
			} else if (press) {
				// Only a fresh press clears the tap accumulator; dropping from a pinch to one
				// finger keeps it large.
				_inputDelta = Vector3.zero;
			}
		} else {
			OnTouchStopped();
		}
	}
	
	/// <summary>
	/// A click also ends a press; when it was the last press and no element is selected, coasting
	/// begins.
	/// </summary>
	void OnClick()
	{
		--_pressCount;
		
		if (_pressCount > 0) {
			_inputPosition = GetInputPosition();
		} else {
			if (!SelectElement()) {
				OnTouchStopped();
			}
		}
	}
	
	/// <summary>
	/// Starts the timers from the current centre hit point toward point, leaves the zoomed-out
	/// state, and marks a level as selected so the timers ignore bounds overlap.
	/// </summary>
	public void SelectPoint(Vector3 point)
	{
		var ray = mapCamera.ViewportPointToRay(_centerPoint);
		RaycastHit hitInfo;
		if (!_collider.Raycast(ray, out hitInfo, 1000.0f)) {
			Debug.Log("Can not raycast collider");
			Debug.Log(_cameraTransform.position);
			Debug.Log(hitInfo.point);
		}
		var distance = point - hitInfo.point;
		
		_xTimer.Start(hitInfo.point.x, distance.x);
		_zTimer.Start(hitInfo.point.z, distance.z);
		_xSpring.Stop();
		_zSpring.Stop();		
		
		if (zoomedOut) {
			zoomedOut = false;
			// With zoomedOut now false, the pinch spring settles the distance at minPinchDistance.
			_pinchSpring.Start(0);
		}
		_levelSelected = true;
	}
	
	public void DeselectPoint()
	{
		manager.DeselectLevel();
		_levelSelected = false;
		_cameraVelocity = 0;
		_inputVelocity = Vector3.zero;
		OnTouchStopped();
	}
	
	/// <summary>
	/// Jumps at once: shifts the camera horizontally so that point sits at the viewport centre,
	/// zooms to minPinchDistance, then subtracts any overlap, using bounds refreshed by
	/// UpdateCameraDistance.
	/// </summary>
	public void CenterPoint(Vector3 point)
	{
		var ray = mapCamera.ViewportPointToRay(_centerPoint);
		RaycastHit hitInfo;
		if (!_collider.Raycast(ray, out hitInfo, 1000.0f)) {
			Debug.Log("no collision");
			return;
		}
		
		var distance = point - hitInfo.point;
		_cameraTransform.position += new Vector3(distance.x, 0, distance.z);
		
		_cameraDistance = minPinchDistance;
		UpdateCameraDistance();
		
		_cameraTransform.position -= BoundsOverlap();
	}
	
	public void CenterPointAnim(Vector3 point, System.Action callback)
	{
		var ray = mapCamera.ViewportPointToRay(_centerPoint);
		RaycastHit hitInfo;
		if (!_collider.Raycast(ray, out hitInfo, 1000.0f)) {
			Debug.Log("no collision");
			return;
		}
		
		var distance = point - hitInfo.point;
		var newPosition = _cameraTransform.position + new Vector3(distance.x, 0, distance.z);
		// Moves at 14 units per second, so a 28-unit offset takes 2 seconds; the length includes
		// the vertical difference even though only x and z move.
		var duration = distance.magnitude / 14;
		
		// Stops the previous centring tween so only one runs; the callback is invoked on
		// completion when it is non-null.
		GoKitLite.instance.stopTween(_centerAnim, false);
		_centerAnim = GoKitLite.instance.positionTo(
			                           _cameraTransform,
			                           duration,
			                           newPosition,
			                           0,
			GoKitLiteEasing.Quadratic.EaseOut).setCompletionHandler((obj) =>
			{
				if(callback != null){
					callback();
				}
			}
		).getId();
	}

	protected void OnTouchStopped()
	{
		manager.SetMapHudEnabled(true);
		// Hysteresis: from zoomed out the distance must stay beyond 90% of the range, otherwise it
		// must pass 10% to become zoomed out; with 20..60 and not zoomed out, 30 exceeds 24, so
		// zoomedOut becomes true.
		float target = minPinchDistance + (maxPinchDistance - minPinchDistance) * (zoomedOut ? 0.9f : 0.1f);
		zoomedOut = _cameraDistance > target;
		
		var ray = mapCamera.ViewportPointToRay(_centerPoint);
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		
		var overlap = BoundsOverlap();
		
		if (float.IsNaN(_inputVelocity.x) || float.IsNaN(_inputVelocity.z)) {
			Debug.Log("inputvelocity is nanners!");
		}
		
		// On each axis, an out-of-bounds view springs back; otherwise it coasts from the centre
		// hit point with a quarter of the release velocity.
		if (overlap.x != 0) {
			_xSpring.Start(0);
			_xTimer.Stop();
		} else {
			_xTimer.Start(hitInfo.point.x, _inputVelocity.x * 0.25f);
			_xSpring.Stop();
		}
		
		if (overlap.z != 0) {
			_zSpring.Start(0);
			_zTimer.Stop();
		} else {
			_zTimer.Start(hitInfo.point.z, _inputVelocity.z * 0.25f);
			_zSpring.Stop();
		}
		
		// Always started, so the distance settles at minPinchDistance or maxPinchDistance.
		_pinchSpring.Start(0);
	}
	
	/// <summary>
	/// Averages the collider hit points of active touches that hit this collider; with none it
	/// returns the last anchor, which gives a zero drag.
	/// </summary>
	protected Vector3 GetInputPosition()
	{
		Vector3 position = Vector3.zero;
		
		int count = 0;
		for (int ii = 0; ii < InputManager.inputs.Length; ++ii) {
			InputWrapper touch = InputManager.inputs[ii];
			
			if (touch.hudPhase == InputPhase.NONE || touch.hudPhase == InputPhase.ENDED || touch.clickInfo.collider != _collider) {
				continue;
			}
			
			position += touch.clickInfo.point;
			++count;
		}
		
		if (count > 0) {
			position /= count;
		} else {
			position = _inputPosition;
		}
		
		return position;
	}
	
	protected bool GetPinching()
	{
		if (_pressCount < 2) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Uses only inputs 0 and 1, scaled to 0..1 of the screen, so the full screen diagonal measures
	/// about 1.414.
	/// </summary>
	protected float GetPinchDistance()
	{
		Vector2 halfScreen = new Vector3(1.0f / Screen.width, 1.0f / Screen.height);
		Vector2 zero = Vector2.Scale(InputManager.inputs[0].position, halfScreen);
		Vector2 one = Vector2.Scale(InputManager.inputs[1].position, halfScreen);
		
		return Vector2.Distance(zero, one);
	}
	
	/// <summary>
	/// True when the camera bounds extend past the scroll bounds on x or z.
	/// </summary>
	protected bool OutOfBounds()
	{
		var xDelta = (_scrollBounds.min.x > _cameraBounds.min.x) || (_scrollBounds.max.x < _cameraBounds.max.x);
		var zDelta = (_scrollBounds.min.z > _cameraBounds.min.z) || (_scrollBounds.max.z < _cameraBounds.max.z);
		
		return xDelta || zDelta;
	}
	
	/// <summary>
	/// Signed overshoot per axis: negative past the min edge, positive past the max edge, zero
	/// inside; a camera min.x of 3 against a scroll min.x of 5 gives -2.
	/// </summary>
	protected Vector3 BoundsOverlap()
	{
		Vector3 overlap;
		overlap.x = Mathf.Min(_cameraBounds.min.x - _scrollBounds.min.x, 0) + Mathf.Max(_cameraBounds.max.x - _scrollBounds.max.x, 0);
		overlap.y = 0.0f;
		overlap.z = Mathf.Min(_cameraBounds.min.z - _scrollBounds.min.z, 0) + Mathf.Max(_cameraBounds.max.z - _scrollBounds.max.z, 0);
		
		return overlap;
	}
	
	/// <summary>
	/// Same as BoundsOverlap with a 5-unit margin; a nonzero axis blocks dragging on that axis.
	/// </summary>
	protected Vector3 BoundsRestrictions()
	{
		Vector3 overlap;
		overlap.x = Mathf.Min(_cameraBounds.min.x - (_scrollBounds.min.x - 5.0f), 0) + Mathf.Max(_cameraBounds.max.x - (_scrollBounds.max.x + 5.0f), 0);
		overlap.y = 0.0f;
		overlap.z = Mathf.Min(_cameraBounds.min.z - (_scrollBounds.min.z - 5.0f), 0) + Mathf.Max(_cameraBounds.max.z - (_scrollBounds.max.z + 5.0f), 0);
		
		return overlap;
	}
	
	protected void ApplyPinch(float pinch)
	{
		// Old finger spacing over new: spreading from 0.4 to 0.5 gives 0.8, so a 50-unit hit
		// distance becomes 40 and the camera zooms in.
		float delta = _pinchDistance / pinch;
		_pinchDistance = pinch;
		
		var direction = _cameraTransform.forward;
		var ray = new Ray(_cameraTransform.position, direction);
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		var point = hitInfo.point;
		
		var newDistance = hitInfo.distance * delta;
		var distance = newDistance - _cameraDistance;
		// Beyond the resting range only a quarter of the change applies, and the clamp limits
		// overshoot to 15 units.
		if (newDistance < minPinchDistance || newDistance > maxPinchDistance) {
			distance *= 0.25f;
		}
		
		_cameraVelocity = distance / Time.deltaTime;
		_cameraDistance += distance;
		_cameraDistance = Mathf.Clamp(_cameraDistance, minPinchDistance - 15, maxPinchDistance + 15);
		
		// Re-places the camera along its forward ray through the same map point, so the view
		// centre stays fixed while zooming.
		_cameraTransform.position = point + direction * -_cameraDistance;
		
		CalculateCameraBounds();
	}
	
	/// <summary>
	/// Keeps the current forward hit point and sets the camera back from it by _cameraDistance,
	/// then refreshes both bounds.
	/// </summary>
	protected void UpdateCameraDistance()
	{
		var ray = new Ray(_cameraTransform.position, _cameraTransform.forward);
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		
		_cameraTransform.position = hitInfo.point + _cameraTransform.forward * -_cameraDistance;
		
		CalculateCameraBounds();
	}
	
	/// <summary>
	/// Raycasts the midpoints of the left, right, bottom and top viewport edges to find the visible
	/// x and z extent on the map; y is fixed at ±0.5 because only x and z are compared.
	/// </summary>
	protected void CalculateCameraBounds()
	{
		Vector3 min;
		Vector3 max;
		
		Ray ray = mapCamera.ViewportPointToRay(new Vector3(0.0f, 0.5f, 0));
		RaycastHit hitInfo;
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		min.x = hitInfo.point.x;
		
		ray = mapCamera.ViewportPointToRay(new Vector3(1.0f, 0.5f, 0));
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		max.x = hitInfo.point.x;
		
		ray = mapCamera.ViewportPointToRay(new Vector3(0.5f, 0.0f, 0));
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		min.z = hitInfo.point.z;
		
		ray = mapCamera.ViewportPointToRay(new Vector3(0.5f, 1.0f, 0));
		_collider.Raycast(ray, out hitInfo, 1000.0f);
		max.z = hitInfo.point.z;
		
		min.y = -0.5f;
		max.y = 0.5f;
		
		_cameraBounds.SetMinMax(min, max);
		
		// Vector3.Lerp clamps the fraction, so an overshooting zoom uses the end bounds.
		float percent = (_cameraDistance - minPinchDistance) / (maxPinchDistance - minPinchDistance);
		min = Vector3.Lerp(minBounds.min, maxBounds.min, percent);
		max = Vector3.Lerp(minBounds.max, maxBounds.max, percent);
		
		_scrollBounds.SetMinMax(min, max);
	}
	
	/// <summary>
	/// A tap needs almost no accumulated drag; the ray runs from the camera through the last input
	/// point on the map.
	/// </summary>
	protected bool SelectElement()
	{
		if (_inputDelta.sqrMagnitude > 0.1f) {
			return false;
		}
		Ray ray = new Ray(_cameraTransform.position, _inputPosition-_cameraTransform.position);
		
		return manager.SelectElement(ray);
	}
}
