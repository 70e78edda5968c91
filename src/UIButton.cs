using UnityEngine;

/// <summary>
/// Base of the interface buttons. InputManager sends OnPress(true) when a touch starts on the
/// button's collider, then OnClick() if the touch is released over it or OnPress(false) if not;
/// the button shrinks while pressed (PressScale). Set-up lives in Awake, because subclasses
/// declare their own Start and OnDestroy.
/// </summary>
public class UIButton : MonoBehaviour
{
	public float pressedScale = 0.9f;
	public float pressDuration = 0.1f;

	protected bool _buttonEnabled;
	protected Transform _transform;
	protected Vector3 _defaultScale;
	protected int _pressAnim;

	protected virtual void Awake()
	{
		_buttonEnabled = true;
		_transform = transform;
		_defaultScale = _transform.localScale;
		_pressAnim = -1;
	}

	protected virtual void OnPress(bool pressed)
	{
		PressScale(pressed);
	}

	/// <summary>
	/// A click ends the press, so the button grows back; subclasses act after calling this.
	/// </summary>
	protected virtual void OnClick()
	{
		PressScale(false);
	}

	protected virtual void PressScale(bool pressed)
	{
		if (_pressAnim != -1)
			GoKitLite.instance.stopTween(_pressAnim, false);

		Vector3 scale = pressed ? _defaultScale * pressedScale : _defaultScale;
		_pressAnim = GoKitLite.instance.scaleTo(_transform, pressDuration, scale, 0f, GoKitLiteEasing.Quadratic.EaseOut, false, true).getId();
	}
}
