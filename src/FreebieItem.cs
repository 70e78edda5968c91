/*
 * A store item that is earned rather than bought. A share freebie can be taken once, while the
 * video freebie stays available whenever the ad controller has a rewarded video ready. Purchase
 * reports the result to GRInAppPurchase.GetFreebie. It passes this item on success, and null when
 * no video is ready or the video was not completed.
 */
using Magic;

public class FreebieItem : StoreItem
{
	public const string facebookURL = "https://www.facebook.com/examplestudio";
	public const string twitterURL = "https://twitter.com/examplestudio";
	
	public FreebieType type { get; protected set; }

	public FreebieItem(FreebieItemSettings settings) : base(settings.id)
	{
		type = settings.type;
		title = settings.title;
		description = settings.description;
		buyText = settings.buyText;
		icon = settings.icon;
	}

	public override bool available
	{
		get
		{
			// Video is the only freebie that an be purchased repeatedly
			if (type != FreebieType.VIDEO)
			{
				return !purchased;
			}
			
			return HeyZapController.IsIncentiveVideoAvailable();
		}
	}
	
	public override void Purchase()
	{
		if (type == FreebieType.VIDEO)
		{
			if (HeyZapController.IsIncentiveVideoAvailable())
			{
				HeyZapController.ShowIncentiveVideo(OnVideoWatched);
			}
			else
			{
				GRInAppPurchase.GetFreebie(null);
			}
			return;
		}
		
		if (type == FreebieType.FACEBOOK)
		{
			Wand.OpenShare(facebookURL);
		}
		else if (type == FreebieType.TWITTER)
		{
			Wand.OpenShare(twitterURL);
		}
		
		// Shares are granted right after Wand.OpenShare is called, without any confirmation coming
		// back.
		GRInAppPurchase.GetFreebie(this);
	}
	
	protected void OnVideoWatched(bool success)
	{
		GRInAppPurchase.GetFreebie(success ? this : null);
	}
}
