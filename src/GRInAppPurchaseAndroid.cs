using UnityEngine;
using System;
using System.Collections.Generic;

#if UNITY_ANDROID
public class GRInAppPurchaseAndroid
{
	public const bool allowRestoreTransactions = false;
	
	protected const string k = "PLACEHOLDER_KEY_PART_4";
	protected const string d = "PLACEHOLDER_KEY_PART_1";
	protected const string a = "PLACEHOLDER_KEY_PART_2";
	protected const string o = "PLACEHOLDER_KEY_PART_5";
	protected const string n = "PLACEHOLDER_KEY_PART_6";
	protected const string r = "PLACEHOLDER_KEY_PART_3";
	
	protected const string nameRemoval = "(Adventure Beaks)";
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
    public static Action<string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
    protected static  IAPItemSettings[] _itemSettings = null;
	
	public static void Initialize(IAPItemSettings[] items)
    {
        // assign static settings for later use
        _itemSettings = items;
        
        // add Google In-App Purchase events
        GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySuccessful;
        GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
        
        // init In-App Purchases for android
        GoogleIAB.init(d + a + r + k + o + n);
	}
    
    public static void UnInitialize()
    {
        // remove Google In-App Purchase events
        GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySuccessful;
        GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailed;
    }
	
    public static void RequestProductData()
    {
        // android identifiers are their sku's
		string[] skus = new string[_itemSettings.Length];
		for(int i = 0 ; i < skus.Length; i++) skus[i] = _itemSettings[i].androidIdentifier;
		
		// query the products
		GoogleIAB.queryInventory(skus);
    }
    
    public static void PurchaseItem(IAPItem item)
    {
        if(string.IsNullOrEmpty(item.productIdentifier))
        {
            OnPurchaseFailed("store item not loaded");
            return;
        }
        
		GoogleIAB.purchaseProduct(item.productIdentifier);
    }
    
    public static void RestoreCompletedTransactions()
    {
        if(OnRestoreTransactions != null)
            OnRestoreTransactions(true);
    }
    
    protected static void OnQueryInventorySuccessful(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
    {
        // handle data
		List<LoadedIAPData> data = new List<LoadedIAPData>(products.Count);
		for(int i = 0; i < products.Count; i++)
		{
			GoogleSkuInfo product = products[i];
			
            LoadedIAPData info = new LoadedIAPData();
			
            info.productIdentifier = product.productId;
			info.title = product.title.Replace(nameRemoval, string.Empty);
			info.price = product.price;
			info.description = product.description;
			info.currencyCode = "";
			
			// get the items identifier
			for(int j = 0; j < _itemSettings.Length; j++)
			{
				if(_itemSettings[j].androidIdentifier != info.productIdentifier) continue;
				info.id = _itemSettings[j].id;
				break;
			}
			
            data.Add(info);
		}
		
		if(OnRequestProducts != null)
			OnRequestProducts(data);
		
        // check for purchased items
        for(int i = 0; i < purchases.Count; i++) OnPurchaseSucceeded(purchases[i]);
    }
    
    protected static void OnQueryInventoryFailed(string error)
    {
        Debug.Log("Failed to retreive Android products: " + error);
        if(OnRequestProducts != null) OnRequestProducts(null);        
    }
    
    protected static void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        IAPItemSettings settings = null;
        for(int i = 0; i < _itemSettings.Length; i++)
	    {
            if(_itemSettings[i].androidIdentifier != purchase.productId) continue;
            settings = _itemSettings[i];
            break;
        }

        if(settings.consumable)
        {
            GoogleIAB.consumeProduct(purchase.productId);
        }
        else
        {
			if(OnPurchase != null)
				OnPurchase(settings.id);
        }
    }
    
    protected static void OnPurchaseFailed(string error)
    {
        Debug.Log("Failed to purchase Android product: " + error);
        if(OnPurchase != null) OnPurchase(null);
    }
    
    protected static void OnConsumeSucceeded(GooglePurchase purchase)
    {
        // android identifiers are their sku's
        IAPItemSettings settings = null;
        for(int i = 0; i < _itemSettings.Length; i++)
        {
            if(_itemSettings[i].androidIdentifier != purchase.productId) continue;
            settings = _itemSettings[i];
            break;
        }
        
		if(OnPurchase != null)
			OnPurchase(settings.id);
    }
    
    protected static void OnConsumeFailed(string error)
    {
        Debug.Log("Failed to consume Android product: " + error);
        if(OnPurchase != null) OnPurchase(null);
    }
}
#endif
