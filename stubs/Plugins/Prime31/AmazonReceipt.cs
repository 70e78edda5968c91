// Stand-in for prime31's AmazonReceipt (Amazon In-App Purchasing plug-in); only its name is used.

/// <summary>
/// A receipt of the Amazon store; src/GRInAppPurchaseAmazon.cs only names the type.
/// </summary>
public class AmazonReceipt
{
}
