using UnityEngine;

/// <summary>
/// One entry of a UIList: shows the list's item at its index. The list lays it out through
/// contentBounds and CenterToPosition, shows and hides it with the AnimateShownHidden tweens, and
/// passes it the presses and clicks that land on it.
/// </summary>
public abstract class UIListElement <T> : AnimateShownHidden
{
	/// <summary>
	/// Extent of the element's content in its own space; the list stacks elements by its size.
	/// </summary>
	public Bounds contentBounds;
	/// <summary>
	/// What ScaleTo scales, for elements that swell while pressed.
	/// </summary>
	public Transform scaleTransform;
	
	protected UIList <T> _list;
	protected int _index;
	protected int _scaleAnim = -1;
	
	public T item
	{
		get { return _list.items[_index]; }
	}
	
	public virtual void Initialize (UIList <T> list, int index)
	{
		_list = list;
		_index = index;
		Refresh();
	}
	
	/// <summary>
	/// Redraws the element from its item.
	/// </summary>
	public abstract void Refresh ();
	
	/// <summary>
	/// Called after a press has been held briefly (true) and when it ends or becomes a drag (false).
	/// </summary>
	public abstract void OnPress (bool pressed);
	
	/// <summary>
	/// Called when a press is released on the element without dragging.
	/// </summary>
	public abstract void OnClick ();
	
	public virtual void Delete ()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Places the content's centre at the given point of the list and keeps it as the shown pose.
	/// </summary>
	public virtual void CenterToPosition (Vector3 localPos)
	{
		transform.localPosition = localPos - contentBounds.center;
		_defaultPosition = transform.localPosition;
	}
	
	/// <summary>
	/// True when the content at its shown pose overlaps the list's bounds along the list's axis.
	/// </summary>
	public virtual bool CheckVisible (Transform listTransform)
	{
		// The list's scrolling transform is never rotated or scaled, so the element's place in the
		// list is the scroll offset plus its shown position.
		Vector3 a = listTransform.localPosition + _defaultPosition;
		Bounds b = _list.bounds;
		
		if(_list.orientation == ListOrientation.VERTICAL)
		{
			return a.y + contentBounds.max.y > b.min.y && a.y + contentBounds.min.y < b.max.y;
		}
		
		return a.x + contentBounds.max.x > b.min.x && a.x + contentBounds.min.x < b.max.x;
	}
	
	protected void ScaleTo (Vector3 scale)
	{
		// A running scale tween is stopped before a new one starts. -1 marks no tween.
		if(_scaleAnim != -1)
		{
			GoKitLite.instance.stopTween(_scaleAnim, false);
		}
		_scaleAnim = GoKitLite.instance.scaleTo(scaleTransform, 0.025f, scale, 0f, GoKitLiteEasing.Quadratic.EaseOut, false, false).setCompletionHandler(FinishScale).getId();
	}
	
	protected void FinishScale (Transform t)
	{
		_scaleAnim = -1;
	}
}
