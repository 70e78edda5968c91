/*
 * Tests for the interstitial ads, the analytics events and the stats export, each run against its
 * own fresh install or launched scene. The ad tests mark a placement available with
 * HZInterstitialAd.makeAvailable and treat a placement that is no longer available as an ad that
 * was shown. The analytics test compares the event IDs in GA_Queue, in order. The stats test plays
 * one finished run and one failed run, exports the stats text, then relaunches and checks that the
 * saved text comes back unchanged.
 */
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
		// On the first launch the StartGame ad is left unused.
		Assert.True(HZInterstitialAd.isAvailable("StartGame"));

		FreshInstall.Quit();
		HZInterstitialAd.makeAvailable("StartGame");
		FreshInstall.Start();
		// On the second launch the ad is used, so it is no longer available.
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
		// Two entries leave the ad in place, and the third entry uses it.
		AdventureBeaksAds.EnterMenu();
		AdventureBeaksAds.EnterMenu();
		Assert.True(HZInterstitialAd.isAvailable("FromGameToMenu"));
		AdventureBeaksAds.EnterMenu();
		Assert.False(HZInterstitialAd.isAvailable("FromGameToMenu"));

		GoogleIAB.approveNextPurchase();
		PurchaseTests.CreateBlocker().PurchaseItem(AdventureBeaksIAP.coinPacks[0]);
		// Clears the fetch log so only requests made after the purchase are counted.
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
		// Clears the queue so the list compared below holds only this test's events, in the order
		// they were raised.
		GA_Queue.Items.Clear();
		GameState.currentWorld = ProgressKeeper.worldRegistry[1];
		GameState.currentTower = GameState.currentWorld[0];
		// Finishing tower 0 of world 1 raises "levelFinished:01:00".
		GameState.currentTower.Finish();

		GameObject gateObject = new GameObject("Gate");
		gateObject.SetActive(false);
		UIMapGate gate = gateObject.AddComponent<UIMapGate>();
		gate.id = "gate_1";
		gate.worldIndex = 1;
		// A successful status change returns true and raises "gateUnlocked:0".
		Assert.True(ProgressKeeper.SetGateStatus(gate, 2));

		// Only an item the store showed is reported; the others re-roll the slot.
		ProgressKeeper.AddCoins(100000000);
		ClothingStoreItem slot = ProgressKeeper.clothingStore.items[0];
		while (!slot.showItem)
		{
			slot.Purchase();
		}
		// The first piece that a shown slot returns is the item the event must name.
		string item = slot.Purchase()[0].clothingName;

		List<object> events = new List<object>();
		foreach (GA_Queue.Item queued in GA_Queue.Items)
		{
			// Reads each queued item's event ID through the server field name for EventID.
			events.Add(queued.Parameters[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID]]);
		}
		Assert.Equal(new object[] { "levelFinished:01:00", "gateUnlocked:0", "itemPurchased:" + item }, events);
	}

	[Fact]
	public void AFinishedAndAFailedRunAreSharedAsStatsTextAndKeptOverARestart()
	{
		GameScene.Launch();
		GameplayTests.Start();
		// The first run is left to play on until scene 1 loads, which gives the finished run.
		Assert.True(GameScene.RunUntil(() => Application.loadedLevel == 1, 60f));

		Application.LoadLevel(2);
		EngineHost.Frame();
		GameScene s = GameplayTests.Start();
		// An obstacle at x -55 makes the second run end in failure.
		GameplayTests.Block(CollisionLayers.Obstacle, -55f);
		Assert.True(GameScene.RunUntil(() => !s.player.alive, 1f));
		GameplayTests.DieAll(s.player);
		Assert.True(GameScene.RunUntil(() => s.gameOver.panel.shown, 3f));
		// From the game-over panel, the menu button leads back to scene 1.
		SceneParts.Tap(s.hudCamera, GameScene.menuPlace);
		Assert.True(GameScene.RunUntil(() => Application.loadedLevel == 1, 3f));

		MapScene scene = MapScene.Load();
		List<string> log = new List<string>();
		// Captures log messages so the e-mail share can be matched against the file's text.
		Application.RegisterLogCallback(delegate(string message, string stackTrace, LogType type)
		{
			log.Add(message);
		});
		SceneParts.Tap(scene.hudCamera, scene.shareStatsText.transform.position);
		string text = File.ReadAllText(Path.Combine(Application.persistentDataPath, "stats_text.txt"));
		Assert.Contains("0: Finished Level 1: First Steps", text);
		Assert.Contains("1: Failed Level 1: First Steps", text);
		Assert.Contains(log, delegate(string m) { return m.Contains("e-mail") && m.Contains(text); });

		FreshInstall.Relaunch();
		// SaveToReadableText returns a file path, and after a relaunch that file must hold exactly
		// the text exported before.
		Assert.Equal(text, File.ReadAllText(ProgressKeeper.statCollector.SaveToReadableText()));
	}
}
