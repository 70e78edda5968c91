/*
 * Drags the map camera across the ground plane with a single touch and centres it on clicked map
 * items. When a touch begins, it stores the ground point under the finger. While the touch is
 * held, it moves the camera by the gap between that point and the current ground point, keeping
 * the stored point under the finger, and clamps x and z to plus or minus cameraArea.
 */
using UnityEngine;

public class UIMapNavigator : MonoBehaviour {

	public _TEMP_MainMenu mainMenu;
	
	public Camera mapCamera;
	public Camera hudCamera;
	
	public Vector2 cameraArea;
	
	protected Transform _cameraTransform;
	
	protected Vector3 _inputPosition;
	
	protected Plane _intersectionPlane;
	
	void Awake()
	{
		_cameraTransform = mapCamera.transform;
		// The ground plane is y=0 facing up. A ray parallel to it, or one meeting it behind the
		// camera, fails Raycast and the input is skipped.
		_intersectionPlane = new Plane(Vector3.up, Vector3.zero);
		InputManager.hudCamera = hudCamera;
		InputManager.supportSwipes = false;
		InputManager.inputCount = 1;
	}
	
	void LateUpdate()
	{
		if(InputManager.inputs[0].gamePhase == InputPhase.BEGAN)
		{
			Ray r = mapCamera.ScreenPointToRay(InputManager.inputs[0].position);
			float rayDistance;
			if(!_intersectionPlane.Raycast(r, out rayDistance))
				return;
			
			_inputPosition = r.GetPoint(rayDistance);
		}
		else if(InputManager.inputs[0].gamePhase == InputPhase.HELD)
		{
			Ray r = mapCamera.ScreenPointToRay(InputManager.inputs[0].position);
			float rayDistance;
			if(!_intersectionPlane.Raycast(r, out rayDistance))
				return;
			
			Vector3 intersectPoint = r.GetPoint(rayDistance);
			Vector3 delta = _inputPosition - intersectPoint;
			
			Vector3 cameraPosition = _cameraTransform.position + new Vector3(delta.x, 0, delta.z);
			
			_cameraTransform.position = new Vector3(	Mathf.Clamp(cameraPosition.x, -cameraArea.x, cameraArea.x),
														cameraPosition.y,
														Mathf.Clamp(cameraPosition.z, -cameraArea.y, cameraArea.y)
													);
		}
	}
	
	public void OnClickedMapItem(Transform item)
	{
		// Shifts the camera by the distance from the ground point at the screen centre to the
		// item, with no clamping.
		Ray r = mapCamera.ScreenPointToRay(new Vector2(Screen.width*0.5f, Screen.height*0.5f));
		float rayDistance;
		if(!_intersectionPlane.Raycast(r, out rayDistance))
			return;
		
		Vector3 intersectPoint = r.GetPoint(rayDistance);
		Vector3 delta = item.position - intersectPoint;
		
		_cameraTransform.position += new Vector3(delta.x, 0, delta.z);
	}
	
	public void OnClickedMapTower(UIMapTower tower)
	{
		OnClickedMapItem(tower.transform);
	}
	
}
