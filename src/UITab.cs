using UnityEngine;

/// <summary>
/// One button of a UITabManager's row: a click selects it in the manager, and its highlight shows
/// while it is the selected tab.
/// </summary>
public class UITab : UIButton
{
	public AnimateShownHidden highlight;
	
	protected UITabManager _manager;
	protected int _index;
	
	public virtual void Init(UITabManager m, int ind)
	{
		_manager = m;
		_index = ind;
		SetSelected(_index == _manager.selectedIndex);
	}
	
	public virtual void Select()
	{
		SetSelected(true, false);
	}
	
	public virtual void Deselect()
	{
		SetSelected(false, false);
	}
	
	/// <summary>
	/// With stopAnims the highlight snaps to its end pose at once; otherwise it animates there.
	/// </summary>
	public virtual void SetSelected(bool selected, bool stopAnims = true)
	{
		// Tabs that show their selection another way (UILifeButton's running penguin) have no
		// highlight.
		if(highlight == null) return;
		
		if(stopAnims)
		{
			if(selected) highlight.SnapShow();
			else highlight.SnapHide();
		}
		else if(selected)
		{
			highlight.Show(null);
		}
		else
		{
			highlight.Hide(null);
		}
	}
	
	protected override void OnClick()
	{
		base.OnClick();
		
		if(InputManager.currentTouchIndex != 0 || !_buttonEnabled) return;
		
		_manager.SelectTab(_index);
	}
}
