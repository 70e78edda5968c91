using UnityEngine;

/// <summary>
/// Offers one store item: its title, description and buy text. The buy button (sending Buy to
/// this object) closes the popup and buys the item through UIIAPBlocker; the close button
/// (Close) just closes it. The callback runs once the popup is hidden. Its animation must ignore
/// the time scale, since the continue screen opens it with time stopped.
/// </summary>
public class UIIAPPopup : MonoBehaviour
{
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden popup;
	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh buyText;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected StoreItem _item;
	protected System.Action _callback;

	//---------------------------------------
	// Functions
	//---------------------------------------

	public void Show(StoreItem item, System.Action callback)
	{
		_item = item;
		_callback = callback;
		
		titleText.text = item.title;
		titleText.Commit();
		descriptionText.text = item.description;
		descriptionText.Commit();
		buyText.text = item.buyText;
		buyText.Commit();
		
		popup.Show(null);
	}

	public void Buy()
	{
		if(_item == null) return;
		
		StoreItem item = _item;
		Close();
		UIIAPBlocker.instance.PurchaseItem(item);
	}

	/// <summary>
	/// Ignored when no item is offered.
	/// </summary>
	public void Close()
	{
		if(_item == null) return;
		
		_item = null;
		System.Action callback = _callback;
		_callback = null;
		popup.Hide(callback);
	}
}
