using UnityEngine;
using System;
using System.Collections.Generic;

// Only here so projects that are including Android IAP but not Amazon don't get compile errors
// If you ARE using Amazon IAP, delete this

#if UNITY_ANDROID
public class GRInAppPurchaseAmazon : MonoBehaviour
{
	public const bool allowRestoreTransactions = false;
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
    public static Action<string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
    protected static  IAPItemSettings[] _itemSettings = null;

    private static bool _itemsLoaded = false;
    private static List<AmazonReceipt> _purchasedItems = null;
    
	public static void Initialize(IAPItemSettings[] items){}
    public static void UnInitialize(){}
	
    public static void RequestProductData(){}
    public static void PurchaseItem(IAPItem item){}
	public static void RestoreCompletedTransactions()
    {
        if(OnRestoreTransactions != null)
            OnRestoreTransactions(true);
    }
}
#endif
