// Stand-in for prime31's GoogleIABManager (the Google In-App Billing plug-in's events).
using System;
using System.Collections.Generic;

/// <summary>
/// The billing results, raised by GoogleIAB during the call that asked for them.
/// </summary>
public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	/// <summary>
	/// These methods take typed results, not the native store's messages, and raise the event at
	/// once; the prime31 plug-in's manager raises its events only when the store replies later.
	/// </summary>
	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void QueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null)
		{
			queryInventoryFailedEvent(error);
		}
	}

	internal static void PurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void PurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error);
		}
	}

	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
		{
			consumePurchaseSucceededEvent(purchase);
		}
	}

	internal static void ConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
		{
			consumePurchaseFailedEvent(error);
		}
	}
}
