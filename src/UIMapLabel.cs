/*
 * Keeps a HUD label over a map element. The element's position is projected to the map camera's
 * viewport and mapped into the HUD camera's world. The result keeps the label's own depth and is
 * raised by one unit. Init must run before UpdatePosition.
 */
using UnityEngine;

public class UIMapLabel : MonoBehaviour {
	
	protected Transform _transform;
	
	protected UIMapLabelManager _manager;

	protected Transform _target;

	public readonly Vector3 offset = new Vector3(0f, 1f, 0f);

	public virtual void Init (UIMapElement element, UIMapLabelManager manager) {
		
		_target = element.transform;
		_manager = manager;
		_transform = transform;
	}

	public virtual void UpdatePosition () {
		
		if (_manager.mapCamera == null || _manager.hudCamera == null) return;
		
		Vector3 point = _manager.hudCamera.ViewportToWorldPoint(
			_manager.mapCamera.WorldToViewportPoint(_target.position));
		point.z = _transform.position.z;
		_transform.position = point + offset;
	}
}
