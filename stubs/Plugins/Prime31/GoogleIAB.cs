// Stand-in for prime31's GoogleIAB (Google In-App Billing plug-in): it answers unpaid.
using System.Collections.Generic;

/// <summary>
/// The billing calls. There is no store: the inventory lists the asked products with no
/// purchases, and a purchase fails unless a test's own call to approveNextPurchase let it through.
/// Results come through GoogleIABManager's events before the call returns.
/// </summary>
public static class GoogleIAB
{
	private static bool _initialized;
	private static bool _approveNextPurchase;
	private static List<string> _owned = new List<string>();

	/// <summary>
	/// Starts billing; the key is not checked.
	/// </summary>
	public static void init(string publicKey)
	{
		_initialized = true;
	}

	/// <summary>
	/// Lists each asked product with its id as its title and no price or description, and no purchases.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		if (!_initialized)
		{
			GoogleIABManager.QueryInventoryFailed("billing not initialized");
			return;
		}
		List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
		for (int i = 0; i < skus.Length; i++)
		{
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = skus[i];
			info.title = skus[i];
			info.price = string.Empty;
			info.description = string.Empty;
			products.Add(info);
		}
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), products);
	}

	/// <summary>
	/// Fails (the buyer did not pay) unless approveNextPurchase was called since the last purchase.
	/// </summary>
	public static void purchaseProduct(string sku)
	{
		bool approved = _approveNextPurchase;
		_approveNextPurchase = false;
		if (!_initialized || !approved)
		{
			GoogleIABManager.PurchaseFailed("purchase of " + sku + " not paid");
			return;
		}
		_owned.Add(sku);
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		GoogleIABManager.PurchaseSucceeded(purchase);
	}

	/// <summary>
	/// Succeeds for a product bought here and not yet consumed; fails otherwise.
	/// </summary>
	public static void consumeProduct(string sku)
	{
		if (!_owned.Remove(sku))
		{
			GoogleIABManager.ConsumePurchaseFailed(sku + " is not owned");
			return;
		}
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		GoogleIABManager.ConsumePurchaseSucceeded(purchase);
	}

	/// <summary>
	/// Not prime31 API: a test's hook. The next purchaseProduct succeeds, as if the buyer paid.
	/// </summary>
	public static void approveNextPurchase()
	{
		_approveNextPurchase = true;
	}
}
