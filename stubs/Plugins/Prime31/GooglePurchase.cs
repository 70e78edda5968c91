// Stand-in for prime31's GooglePurchase (Google In-App Billing plug-in; a plain data holder).

/// <summary>
/// A purchase the store reports.
/// </summary>
public class GooglePurchase
{
	public string productId { get; set; }
}
