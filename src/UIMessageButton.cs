/*
 * Button that sends its named message to target only for the first touch, when enabled and when
 * target is set.
 */
using UnityEngine;

public class UIMessageButton : UIButton
{
	public GameObject target;
	public string message;

	override protected void OnClick()
	{
		base.OnClick();
		if (InputManager.currentTouchIndex != 0) {
			return;
		}
		
		if (!_buttonEnabled) {
			return;
		}
		
		if (target == null) {
			return;
		}
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
