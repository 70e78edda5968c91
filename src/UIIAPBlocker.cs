using UnityEngine;

/// <summary>
/// Runs a store purchase and blocks input meanwhile: the blocker covers the screen and
/// InputManager.allowInput is off until GRInAppPurchase.OnItemPurchased answers, success or not.
/// </summary>
public class UIIAPBlocker : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIIAPBlocker instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden blocker;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _purchasing;
	protected bool _inputWasAllowed;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		GRInAppPurchase.OnItemPurchased += OnItemPurchased;
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
		
		GRInAppPurchase.OnItemPurchased -= OnItemPurchased;
		
		if(_purchasing)
			InputManager.allowInput = _inputWasAllowed;
	}

	/// <summary>
	/// Ignored while another purchase runs, since the store would drop it and never answer, and for
	/// an item that can't be bought now (not loaded, owned, a freebie already taken). The answer
	/// may come before Purchase returns (freebies), so the block is set up first.
	/// </summary>
	public void PurchaseItem(StoreItem item)
	{
		if(_purchasing || GRInAppPurchase.purchasingItem || !item.available) return;
		
		_purchasing = true;
		_inputWasAllowed = InputManager.allowInput;
		InputManager.allowInput = false;
		blocker.Show(null);
		
		item.Purchase();
	}

	protected void OnItemPurchased(bool success)
	{
		if(!_purchasing) return;
		
		_purchasing = false;
		InputManager.allowInput = _inputWasAllowed;
		blocker.Hide(null);
	}
}
