/*
 * A toggle button for one powerup type that shows its stock count and flips its icon when
 * selected. SetSelected whitens the label and description or restores their starting colors, and
 * returns the matching icon rotation. The selected setter applies that rotation at once, while a
 * click tweens to it. With no stock, a press forces the button off, and a click forces it on and
 * asks the menu for the purchase popup.
 */
using UnityEngine;

public class UIPowerupButton : UIToggleButton {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public UIPowerupMenu menu;
	public Transform icon;
	public tk2dTextMesh label;
	public tk2dTextMesh description;
	public tk2dTextMesh count;

	public AnimateShownHidden anim;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected Vector3 _selectedIconRotation;
	protected Vector3 _deselectedIconRotation;

	protected int _iconAnim;

	protected Color _labelColor;
	protected Color _descriptionColor;
	
	protected int _powerupCount;

	//---------------------------------------
	// Functions
	//---------------------------------------

	protected override void Awake()
	{
		base.Awake();
	
		_deselectedIconRotation = icon.eulerAngles;
		// The selected pose is the resting pose turned 180 degrees about y, with x tilted to -25
		// degrees.
		_selectedIconRotation = _deselectedIconRotation + new Vector3(0f, 180f, 0f);
		_selectedIconRotation.x = -25f;

		_labelColor = label.color;
		_descriptionColor = description.color;
	}

	public override bool selected
	{
		set
		{
			base.selected = value;
			
			Vector3 rotation = SetSelected();
			icon.eulerAngles = rotation;
		}
	}
	
	protected override void OnPress(bool pressed)
	{
		// With zero stock the selection is cleared before the base press handling runs.
		if(_powerupCount == 0)
		{
			_selected = false;
		}

		base.OnPress(pressed);
	}

	protected override void OnClick()
	{
		if(_powerupCount == 0)
		{
			_selected = true;
			menu.ShowIAPPopup(this);
		}

		base.OnClick();
		
		// The running icon tween is stopped before a new one starts, so two tweens never drive the
		// rotation at once. The new id is kept for the next stop.
		GoKitLite.instance.stopTween(_iconAnim, false);
		
		Vector3 rotation = SetSelected();
		_iconAnim = GoKitLite.instance.rotationTo(icon, 0.25f, rotation, 0f, GoKitLiteEasing.Back.EaseOut, false, false).getId();
	}
	
	public void Show(int c)
	{
		Refresh(c);
		
		anim.Show(null);
	}
	
	public void Hide()
	{
		anim.Hide(null);
	}

	public void Refresh(int c)
	{
		count.text = c.ToString();
		count.Commit();
		
		// This stored count is what press and click test against zero.
		_powerupCount = c;
	}

	protected Vector3 SetSelected()
	{
		Color labelColor, descriptionColor;
		Vector3 iconRotation;

		if(selected)
		{
			labelColor = Color.white;
			descriptionColor = Color.white;
			
			iconRotation = _selectedIconRotation;
		}
		else
		{
			labelColor = _labelColor;
			descriptionColor = _descriptionColor;
			
			iconRotation = _deselectedIconRotation;
		}

		label.color = labelColor;
		description.color = descriptionColor;

		label.Commit();
		description.Commit();
		
		return iconRotation;
	}
}
