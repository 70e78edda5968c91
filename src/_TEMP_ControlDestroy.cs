/*
 * Removes its game object on wake unless tap-vertical controls are active.
 */
using UnityEngine;

public class _TEMP_ControlDestroy : MonoBehaviour
{
	private void Awake()
	{
		if( PlayerInput.controlScheme != ControlScheme.TAP_VERTICAL )
			Destroy( gameObject );
	}
}
