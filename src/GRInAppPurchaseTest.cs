/*
 * Test store with the same static members as the platform classes. Initialize keeps the item
 * settings and the other calls do nothing. Its coroutines build fake results from those settings
 * after real-time waits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GRInAppPurchaseTest
{
	public const bool allowRestoreTransactions = true;
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
    public static Action<string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
    protected static  IAPItemSettings[] _itemSettings = null;
    
	public static void Initialize(IAPItemSettings[] items)
    {
        _itemSettings = items;
    }
    
    public static void UnInitialize(){}
	
    public static void RequestProductData(){}
    
    public static void PurchaseItem(IAPItem item){}
    
	public static void RestoreCompletedTransactions(){}
    
    protected static IEnumerator DelayedRequest()
    {
        // Waits one frame, then 3 s of real time, measured so that a zero timeScale does not stall
        // it.
        yield return 5;
        float target = Time.realtimeSinceStartup + 3;
        while(Time.realtimeSinceStartup < target) yield return 0;
        // Builds one entry per configured item, in settings order, from its test identifier and
        // testSettings.
        List<LoadedIAPData> data = new List<LoadedIAPData>(_itemSettings.Length);
        for(int i = 0; i < _itemSettings.Length; i++)
        {
            IAPItemSettings s = _itemSettings[i];
            LoadedIAPData d = new LoadedIAPData();
            
            d.id = s.id;
            d.productIdentifier = s.testIdentifier;
            d.title = s.testSettings.title;
            d.price = s.testSettings.price;
            d.description = s.testSettings.description;
            d.currencyCode = s.testSettings.currencyCode;
            
            data.Add(d);
        }
        if(OnRequestProducts != null) OnRequestProducts(data);
    }
    
    protected static IEnumerator DelayedPurchase(IAPItem item)
    {
        yield return 5;
        float target = Time.realtimeSinceStartup + 1;
        while(Time.realtimeSinceStartup < target) yield return 0;
        // There is no failure path: after one frame and 1 s of real time, the item's id is
        // reported as bought.
        if(OnPurchase != null) OnPurchase(item.id);
    }
    
    protected static IEnumerator DelayedRestore()
    {
        yield return 5;
        float target = Time.realtimeSinceStartup + 1;
        while(Time.realtimeSinceStartup < target) yield return 0;
        // Reports each non-consumable item through OnPurchase, then reports restore success even
        // if no items were sent.
        for(int i = 0; i < _itemSettings.Length; i++)
        {
            // block restoration of consumable items
            if(_itemSettings[i].consumable) continue;
            
            if(OnPurchase != null) OnPurchase(_itemSettings[i].id);
        }
        
        if(OnRestoreTransactions != null) OnRestoreTransactions(true);
    }
}
