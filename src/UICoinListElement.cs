using UnityEngine;

/// <summary>
/// One coin pack or freebie in the coin store: its title and price. A click buys it through
/// the store.
/// </summary>
public class UICoinListElement : UIListElement<StoreItem>
{
	public tk2dTextMesh title;
	public tk2dTextMesh price;
	public Transform scaleTransform;
	
	protected int _scaleAnim = -1;
	
	public override void Refresh ()
	{
		title.text = item.title;
		title.Commit();
		price.text = item.buyText;
		price.Commit();
	}
	
	public override void OnPress (bool pressed)
	{
		ScaleTo(pressed ? new Vector3(1.15f, 1.15f, 1.15f) : Vector3.one);
	}
	
	public override void OnClick ()
	{
		ScaleTo(Vector3.one);
		(_list as UICoinList).store.PurchaseItem(item);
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
