/*
 * Holds two touch positions and two pressed flags for a pinch area. Its press and click handlers
 * take no action with them.
 */
using UnityEngine;

public class UIPinchArea : MonoBehaviour {

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected Vector3 _touch0;
	protected Vector3 _touch1;
	
	protected bool _pressed0;
	protected bool _pressed1;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void OnPress(bool pressed)
	{
		if(pressed)
		{
		}
	}
	
	void OnClick()
	{
	}
}
