/*
 * Sets the menu input options before base Awake, which runs with them.
 */
using UnityEngine;

public class MenuInput : InputManager
{
	protected override void Awake()
	{
		horizontalSwiping = false;
		supportSwipes = false;
		inputCount = 2;
		
		base.Awake();
	}
}
