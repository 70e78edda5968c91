using System;
using UnityEngine;
using Xunit;

/// <summary>
/// J13 and J14: the clothing store's slots sell for coins, and the daily outfit rolls each day and
/// sells through the billing stand-in.
/// </summary>
public class StoreTests
{
	[Fact]
	public void ASlotsItemIsBoughtWithCoinsThenTheTierRepricesAndTheSlotRerolls()
	{
		TestEngine.Fresh();
		ProgressTests.StartProgress();
		ClothingStoreManager store = ProgressKeeper.clothingStore;
		ClothingStoreItem slot = store.items[0];
		ClothingStoreTier tier = store.TierForType(slot.type);
		Assert.False(tier.canPurchase);

		ProgressKeeper.AddCoins(1000);
		Assert.True(tier.canPurchase);
		ClothingData item = slot.data;
		int price = slot.coins;
		Assert.Same(item, slot.Purchase()[0]);
		Assert.Equal(1000 - price, ProgressKeeper.coins);
		Assert.Equal(1, item.owned);
		Assert.Equal(price + tier.costIncrement, tier.coins);
		Assert.NotSame(item, slot.data);
		Assert.Equal(store.TierForType(slot.type).coins, slot.coins);
	}

	[Fact]
	public void TheDailyOutfitRollsOnANewDayAndBuyingItGrantsItsPieces()
	{
		TestEngine.Fresh();
		ProgressTests.StartProgress();
		CollectorSet first = ProgressKeeper.wardrobe.dailyOutfit;
		Assert.Equal(DateTime.Today.AddDays(1), ProgressKeeper.wardrobe.nextOutfitTime);

		// A day later the stored change time has passed; a roll may pick the same set again.
		bool changed = false;
		for (int day = 0; day < 20 && !changed; day++)
		{
			EngineHost.SendApplicationPause(true);
			ObfuscatedFile file = new ObfuscatedFile(Wardrobe.saveFileName);
			file.SetDateTime(Wardrobe.dailyOutfitTimeKey, DateTime.Today);
			file.Save();
			TestEngine.Restart(Application.persistentDataPath);
			ProgressTests.StartProgress();
			Assert.Equal(DateTime.Today.AddDays(1), ProgressKeeper.wardrobe.nextOutfitTime);
			changed = ProgressKeeper.wardrobe.dailyOutfit.name != first.name;
		}
		Assert.True(changed);

		CollectorSet outfit = ProgressKeeper.wardrobe.dailyOutfit;
		EngineHost.Frames(21);
		GoogleIAB.approveNextPurchase();
		AdventureBeaksIAP.dailyOutfit.Purchase();
		Assert.Equal(1, outfit.hat.owned);
		Assert.Equal(1, outfit.torso.owned);
		Assert.Equal(1, outfit.accessory.owned);
	}
}
