// Stand-in for prime31's EtceteraAndroid (Android device features): it prints what it was asked to open.
using UnityEngine;

/// <summary>
/// Device features. There is no device: each call logs what it would open.
/// </summary>
public static class EtceteraAndroid
{
	/// <summary>
	/// The game passes false; what true would change is not known here, so it is only printed.
	/// </summary>
	public static void openReviewPageInPlayStore(bool option)
	{
		Debug.Log("EtceteraAndroid: open the review page in the Play Store (" + option + ")");
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("EtceteraAndroid: compose an e-mail to " + toAddress + ", subject \"" + subject + "\", body \"" + text + "\"" + (isHTML ? " (HTML)" : ""));
	}
}
