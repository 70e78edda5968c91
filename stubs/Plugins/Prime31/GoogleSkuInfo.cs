// Stand-in for prime31's GoogleSkuInfo (Google In-App Billing plug-in; a plain data holder).

/// <summary>
/// A product's details as the store lists them.
/// </summary>
public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string title { get; set; }
	public string price { get; set; }
	public string description { get; set; }
}
