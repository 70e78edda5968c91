/*
 * Store item for a real-money product. It starts from the default title, price and currency in its
 * settings and reports unavailable until OnDataLoaded merges in store data. Any store field that
 * comes back null or empty keeps its default. buyText is the currency code joined to the price and
 * is rebuilt after each load. Purchase hands the item to GRInAppPurchase.
 */
using UnityEngine;

public class IAPItem : StoreItem {
	public string productIdentifier{ get; protected set; }
	public string price{ get; protected set; }
	public string currencyCode{ get; protected set; }
	public bool consumable{ get; protected set; }
	
	public override bool available
	{
		get
		{
			// Either it's not consumable (Buy once, fine) or it's just not purchased
			return _loaded && (consumable || !purchased);
		}
	}
	
	protected bool _loaded;
	
	public IAPItem(IAPItemSettings settings) : base(settings.id)
	{
		title = settings.defaultSettings.title;
		price = settings.defaultSettings.price;
		description = settings.defaultSettings.description;
		currencyCode = settings.defaultSettings.currencyCode;
		icon = settings.icon;
		consumable = settings.consumable;
		buyText = currencyCode + price;
		_loaded = false;
	}

	public void OnDataLoaded(LoadedIAPData data)
	{
		if (!string.IsNullOrEmpty(data.productIdentifier))
		{
			productIdentifier = data.productIdentifier;
		}
		if (!string.IsNullOrEmpty(data.title))
		{
			title = data.title;
		}
		if (!string.IsNullOrEmpty(data.price))
		{
			price = data.price;
		}
		if (!string.IsNullOrEmpty(data.description))
		{
			description = data.description;
		}
		if (!string.IsNullOrEmpty(data.currencyCode))
		{
			currencyCode = data.currencyCode;
		}
		
		// No separator is added, so currency USD and price 0.99 give USD0.99.
		buyText = currencyCode + price;
		
		_loaded = true;
	}
	
	public override void Purchase()
	{
		GRInAppPurchase.PurchaseIAPItem(this);
	}
}
