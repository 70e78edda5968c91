/*
 * Static front for in-app purchases and free items, built on GRInAppPurchaseAndroid. Initialize
 * loads the settings asset, fills items by id, routes the store callbacks to OnRequestProducts,
 * OnPurchase and OnRestoreTransactions, and loads product data twenty frames later. Status flags
 * stop loads and purchases from overlapping. Results reach listeners through the three events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GRInAppPurchase
{
    public static bool allowRestoreTransactions { get { return GRInAppPurchaseAndroid.allowRestoreTransactions; } }
    public static event Action<bool> OnProductsRequested;
	public static event Action<bool> OnItemPurchased;
	public static event Action<bool> OnTransactionsRestored;
	
	public static bool initialized { get; protected set; }
	public static bool itemsLoaded { get; protected set; }
	public static bool loadingItems { get; protected set; }
	public static bool purchasingItem { get; protected set; }
	
	public static Dictionary<string, StoreItem> items { get; protected set; }
	
	protected static InAppPurchaseSettings _settings = null;
	
	public static void Initialize()
    {
        // Repeated calls do nothing.
        if(initialized) return;
        initialized = true;
        
        // load iap item settings from scriptable object
        _settings = InAppPurchaseSettings.Load();
        
        // Paid items and freebies share one dictionary keyed by id, and a duplicate id makes Add
        // throw. If the settings asset is missing, Load returns null and the first access here
        // throws.
        items = new Dictionary<string, StoreItem>(_settings.items.Length);
        for(int i = 0; i < _settings.items.Length; i++) 
            items.Add(_settings.items[i].id, new IAPItem(_settings.items[i]));
        for(int i = 0; i < _settings.freebies.Length; i++) 
            items.Add(_settings.freebies[i].id, new FreebieItem(_settings.freebies[i]));
        
        // set up platform specific delegates
        GRInAppPurchaseAndroid.OnRequestProducts = OnRequestProducts;
        GRInAppPurchaseAndroid.OnPurchase = OnPurchase;
        GRInAppPurchaseAndroid.OnRestoreTransactions = OnRestoreTransactions;
        
        // run initialization
        GRInAppPurchaseAndroid.Initialize(_settings.items);
        
        CoroutineHelper.ExecuteCoroutine(DelayedLoadItems());
    }
    
    public static void LoadItems()
    {
        if(itemsLoaded) return;
        
        if(loadingItems)
        {
            return;
        }
        
        loadingItems = true;
        GRInAppPurchaseAndroid.RequestProductData();
    }

    public static void PurchaseIAPItem(IAPItem item)
    {
        // Only one purchase runs at a time. The flag is cleared in OnPurchase when an answer
        // arrives.
        if(purchasingItem)
        {
            return;
        }
        
        purchasingItem = true;
        GRInAppPurchaseAndroid.PurchaseItem(item);
    }
    
	public static void GetFreebie(FreebieItem item)
	{
        if(purchasingItem)
        {
            return;
        }
        purchasingItem = true;
        
        // Freebies complete immediately through OnPurchase, and a null item reports failure.
        if(item != null)
            OnPurchase(item.id);
        else
        {
            OnPurchase(null);
        }
	}
	
    public static void RestoreTransactions()
    {
        GRInAppPurchaseAndroid.RestoreCompletedTransactions();
    }

    protected static void OnRequestProducts(List<LoadedIAPData> data)
    {
        loadingItems = false;
        // Null data means the query failed. itemsLoaded stays false, so LoadItems can run again.
        // Each returned id must be a key of items.
        if(data != null)
        {
            itemsLoaded = true;
            
            for(int i = 0; i < data.Count; i++)
                (items[data[i].id] as IAPItem).OnDataLoaded(data[i]);
        }
        
        if(OnProductsRequested != null)
            OnProductsRequested(itemsLoaded);
    }
    
    protected static void OnPurchase(string id)
    {
		// wasPurchasing separates a purchase this class started from one the store reports
		// unasked, such as items already owned that turn up in the product query.
		bool wasPurchasing = purchasingItem;
        purchasingItem = false;
        
        if(string.IsNullOrEmpty(id) || !items.ContainsKey(id)) 
        {
            if(OnItemPurchased != null)
                OnItemPurchased(false);
            return;
        } 
        
        IAPItem item = items[id] as IAPItem;
        // An unasked report of a non-consumable item that is already owned is dropped without
        // raising OnItemPurchased.
        if(item != null && item.purchased && !item.consumable && !wasPurchasing)
        {
            // already own this item, no need to record it
            return;
        }
        
        items[id].PurchaseComplete();
        
        if(OnItemPurchased != null)
            OnItemPurchased(true);
    }
    
    protected static void OnRestoreTransactions(bool success)
    {
        if(OnTransactionsRestored != null)
            OnTransactionsRestored(success);
    }
    
    protected static IEnumerator DelayedLoadItems()
    {
        // wait for app to fully load in-app purchase plugin
        for(int i = 0; i < 20; i++) yield return null;
        LoadItems();
    }
}
