using UnityEngine;

/// <summary>
/// A button that switches between selected and not on each click. A click only flips _selected:
/// subclasses animate to the new state themselves, while setting selected applies a state at
/// once.
/// </summary>
public class UIToggleButton : UIButton
{
	protected bool _selected;

	public virtual bool selected
	{
		get { return _selected; }
		set { _selected = value; }
	}

	protected override void OnClick()
	{
		base.OnClick();
		_selected = !_selected;
	}
}
