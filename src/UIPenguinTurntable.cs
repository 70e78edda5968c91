/*
 * Spins a turntable about its local up axis when the player drags across this object's collider.
 * Touch points come from raycasting the first input's HUD ray against that collider. Each frame
 * while pressed, the change in x since the last frame, scaled by rotationRatio, gives the degrees
 * turned.
 */
using UnityEngine;

public class UIPenguinTurntable : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Transform turntable;
	
	public float rotationRate = 90f;
	/// <summary>
	/// Degrees turned per world unit of drag. For example, at 45, moving the hit point 0.2 to the
	/// left gives an offset of 0.2 and turns 9 degrees.
	/// </summary>
	public float rotationRatio = 45f;
	
	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected Collider _collider;
	protected Vector3 _lastTouchPosition;
	
	protected bool _adding;
	protected bool _pressed;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		_collider = collider;
		_adding = false;
	}

	void Update()
	{
		if(!_pressed && !_adding) return;
		
		Vector3 touchPosition = TouchPosition();
		
		// While _adding is set, only the last position is tracked, so no rotation builds up.
		if(_adding)
		{
			_lastTouchPosition = touchPosition;
			return;
		}
		else
		{
			float offset = _lastTouchPosition.x - touchPosition.x;

			turntable.Rotate(Vector3.up, rotationRatio * offset, Space.Self);

			_lastTouchPosition = touchPosition;
		}
	}
	
	void OnPress(bool p)
	{
		if(_adding) return;
		
		_pressed = p;
		if(_pressed)
		{
			_lastTouchPosition = TouchPosition();
		}
	}
	
	/// <summary>
	/// A click ends the drag.
	/// </summary>
	void OnClick()
	{
		_pressed = false;
	}
	
	protected Vector3 TouchPosition()
	{
		Ray ray = InputManager.inputs[0].hudRay;
		
		RaycastHit hit;
		if(_collider.Raycast(ray, out hit, 100f))
		{
			return hit.point;
		}
		else
		{
			// A miss returns the last position, so that frame's offset is zero and the turntable
			// holds still.
			return _lastTouchPosition;
		}
	}
}
