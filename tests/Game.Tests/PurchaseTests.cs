using UnityEngine;
using Xunit;

/// <summary>
/// J15: in-app purchases go from UIIAPBlocker (the coin store, gate, outfit, continue and power-up
/// screens all buy through it) to the billing stand-in, which answers unpaid unless the test
/// approves the purchase; an approved one grants the item.
/// </summary>
public class PurchaseTests
{
	[Fact]
	public void AnUnpaidPurchaseGrantsNothingAndAPaidOneGrantsTheCoins()
	{
		FreshInstall.Launch();
		UIIAPBlocker blocker = CreateBlocker();
		int coins = ProgressKeeper.coins;
		bool input = InputManager.allowInput;

		blocker.PurchaseItem(AdventureBeaksIAP.coinPacks[0]);
		Assert.Equal(coins, ProgressKeeper.coins);
		Assert.False(GRInAppPurchase.purchasingItem);
		Assert.Equal(input, InputManager.allowInput);
		Assert.False(ProgressKeeper.madePurchase);

		GoogleIAB.approveNextPurchase();
		blocker.PurchaseItem(AdventureBeaksIAP.coinPacks[0]);
		Assert.Equal(coins + 5000, ProgressKeeper.coins);
		Assert.False(GRInAppPurchase.purchasingItem);
		Assert.Equal(input, InputManager.allowInput);
		Assert.True(ProgressKeeper.madePurchase);
	}

	[Fact]
	public void PaidPowerupsContinuesAndPenguinsGrantTheirAmountsAndPenguinsSellOnce()
	{
		FreshInstall.Launch();
		UIIAPBlocker blocker = CreateBlocker();
		int magnets = ProgressKeeper.coinMagnets;
		int radars = ProgressKeeper.artifactRadars;
		int beaks = ProgressKeeper.powerBeaks;
		int continues = ProgressKeeper.continues;

		StoreItem[] items = new StoreItem[] { AdventureBeaksIAP.magnet, AdventureBeaksIAP.radar,
			AdventureBeaksIAP.powerBeak, AdventureBeaksIAP.continueToken, AdventureBeaksIAP.penguins };
		foreach (StoreItem item in items)
		{
			GoogleIAB.approveNextPurchase();
			blocker.PurchaseItem(item);
		}
		Assert.Equal(magnets + 3, ProgressKeeper.coinMagnets);
		Assert.Equal(radars + 3, ProgressKeeper.artifactRadars);
		Assert.Equal(beaks + 3, ProgressKeeper.powerBeaks);
		Assert.Equal(continues + 5, ProgressKeeper.continues);
		for (int i = 5; i < 10; i++)
		{
			Assert.True(ProgressKeeper.wardrobe.outfits[i].unlocked);
		}

		// A bought non-consumable is not offered again; a consumable is.
		Assert.False(AdventureBeaksIAP.penguins.available);
		Assert.True(AdventureBeaksIAP.continueToken.available);
	}

	/// <summary>
	/// The scene's purchase blocker with its cover animation.
	/// </summary>
	public static UIIAPBlocker CreateBlocker()
	{
		AnimateShownHidden cover = new GameObject("Blocker").AddComponent<AnimateShownHidden>();
		UIIAPBlocker blocker = new GameObject("UIIAPBlocker").AddComponent<UIIAPBlocker>();
		blocker.blocker = cover;
		return blocker;
	}
}
