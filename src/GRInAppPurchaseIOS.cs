using UnityEngine;
using System;
using System.Collections.Generic;

// Only here so projects that are including Android IAP but not iOS don't get compile errors
// If you ARE using iOS IAP, delete this

#if UNITY_ANDROID
public class GRInAppPurchaseIOS
{
	public const bool allowRestoreTransactions = true;
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
    public static Action<string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
    protected static  IAPItemSettings[] _itemSettings = null;
    
	public static void Initialize(IAPItemSettings[] items){}
    public static void UnInitialize(){}
	
    public static void RequestProductData(){}
    public static void PurchaseItem(IAPItem item){}
	public static void RestoreCompletedTransactions(){}
}
#endif
