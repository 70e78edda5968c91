using UnityEngine;

/// <summary>
/// One coin pack or freebie in the coin store: its title and price. A click buys it through
/// the store.
/// </summary>
public class UICoinListElement : UIListElement<StoreItem>
{
	public tk2dTextMesh title;
	public tk2dTextMesh price;
	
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
}
