using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J23 interstitial ads (AdventureBeaksAds through HeyZapController) and J22 analytics events
/// (GRAnalytics into the GameAnalytics queue) and stat exports (StatCollector).
/// </summary>
public class AdsAndStatsTests
{
	[Fact]
	public void TheLaunchInterstitialShowsFromTheSecondLaunchOn()
	{
		TestEngine.Fresh();
		HZInterstitialAd.makeAvailable("StartGame");
		FreshInstall.Start();
		Assert.True(HZInterstitialAd.isAvailable("StartGame"));

		FreshInstall.Quit();
		HZInterstitialAd.makeAvailable("StartGame");
		FreshInstall.Start();
		Assert.False(HZInterstitialAd.isAvailable("StartGame"));
	}

	[Fact]
	public void TheMenuInterstitialSkipsTheFirstEntriesAndNoAdIsAskedForAfterAPurchase()
	{
		FreshInstall.Launch();
		new GameObject("HeyZapController").AddComponent<HeyZapController>();
		EngineHost.Frame();

		// The first menu entry since launch, then the placement's first visit.
		HZInterstitialAd.makeAvailable("FromGameToMenu");
		AdventureBeaksAds.EnterMenu();
		AdventureBeaksAds.EnterMenu();
		Assert.True(HZInterstitialAd.isAvailable("FromGameToMenu"));
		AdventureBeaksAds.EnterMenu();
		Assert.False(HZInterstitialAd.isAvailable("FromGameToMenu"));

		GoogleIAB.approveNextPurchase();
		PurchaseTests.CreateBlocker().PurchaseItem(AdventureBeaksIAP.coinPacks[0]);
		HZInterstitialAd.fetches.Clear();
		AdventureBeaksAds.EnterMenu();
		AdventureBeaksAds.EnterGame();
		// A show with no ad fails and HeyZapController fetches again, so nothing was asked for.
		Assert.Empty(HZInterstitialAd.fetches);
	}

	[Fact]
	public void LevelGateAndShownItemPurchaseEventsReachTheAnalyticsQueue()
	{
		FreshInstall.Launch();
		GA_Queue.Items.Clear();
		GameState.currentWorld = ProgressKeeper.worldRegistry[1];
		GameState.currentTower = GameState.currentWorld[0];
		GameState.currentTower.Finish();

		GameObject gateObject = new GameObject("Gate");
		gateObject.SetActive(false);
		UIMapGate gate = gateObject.AddComponent<UIMapGate>();
		gate.id = "gate_1";
		gate.worldIndex = 1;
		Assert.True(ProgressKeeper.SetGateStatus(gate, 2));

		// Only an item the store showed is reported; the others re-roll the slot.
		ProgressKeeper.AddCoins(100000000);
		ClothingStoreItem slot = ProgressKeeper.clothingStore.items[0];
		while (!slot.showItem)
		{
			slot.Purchase();
		}
		string item = slot.Purchase()[0].clothingName;

		List<object> events = new List<object>();
		foreach (GA_Queue.Item queued in GA_Queue.Items)
		{
			events.Add(queued.Parameters[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID]]);
		}
		Assert.Equal(new object[] { "levelFinished:01:00", "gateUnlocked:0", "itemPurchased:" + item }, events);
	}

	[Fact]
	public void StatCollectorKeepsItsEventsInPrefsAndExportsThemAsTextAndCsv()
	{
		FreshInstall.Launch();
		GameState.currentWorld = ProgressKeeper.worldRegistry[1];
		GameState.currentTower = GameState.currentWorld[0];
		StatCollector stats = new StatCollector();
		stats.LoadProgress();
		stats.FinishCurrentTower();
		Assert.Empty(stats.statEvents);

		stats.statsEnabled = true;
		stats.FinishCurrentTower();
		stats.GateUnlocked("gate_1");
		stats.SaveProgress();

		StatCollector reloaded = new StatCollector();
		reloaded.LoadProgress();
		string text = File.ReadAllText(reloaded.SaveToReadableText());
		string csv = File.ReadAllText(reloaded.SaveToCSVFile());
		Assert.Equal(Path.Combine(Application.persistentDataPath, "stats_text.txt"), reloaded.SaveToReadableText());
		Assert.Contains("Finished Level 1: First Steps", text);
		Assert.Contains("Opened gate gate_1", text);
		Assert.StartsWith("Index,Type,Name,Value,", csv);
		Assert.Contains("0,FINISHED_LEVEL,First Steps,1,", csv);
		Assert.Contains("1,OPENED_GATE,gate_1,0,", csv);
	}
}
