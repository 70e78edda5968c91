/*
 * Holds typed handles to the store items that GRInAppPurchase registers, plus the list of entries
 * the coin store shows. Initialize runs once. It subscribes to the purchase callbacks, calls
 * GRInAppPurchase.Initialize, then looks up each item by its id string, so it must run before any
 * property is read. A successful product request only raises onRefresh. A successful purchase
 * first rebuilds coinStoreItems, so that spent freebies drop out, and then raises onRefresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Magic;

public class AdventureBeaksIAP
{
	public const string magnetId = "MAGNET";
	public const string radarId = "RADAR";
	public const string powerBeakId = "POWER_BEAK";
	public const string continueId = "CONTINUE";
	/// <summary>
	/// Coin pack ids are this prefix plus an index from 0 to coinPackCount - 1, so with a count of
	/// 3 the lookups are COINS_0, COINS_1 and COINS_2.
	/// </summary>
	public const string coinPackIdBase = "COINS_";
	public const int coinPackCount = 3;
	public const string dailyOutfitId = "OUTFIT";
	public const string facebookId = "FACEBOOK";
	public const string twitterId = "TWITTER";
	public const string vungleId = "VUNGLE";
	public const string penguinsId = "PENGUINS";

	public static event Action onRefresh;

	public static StoreItem magnet{ get; protected set; }
	public static StoreItem radar{ get; protected set; }
	public static StoreItem powerBeak{ get; protected set; }
	public static StoreItem continueToken{ get; protected set; }
	public static StoreItem dailyOutfit{ get; protected set; }
	public static StoreItem facebook{ get; protected set; }
	public static StoreItem twitter{ get; protected set; }
	public static StoreItem vungle{ get; protected set; }
	public static StoreItem penguins{ get; protected set; }
	public static StoreItem[] coinPacks{ get; protected set; }
	public static List<StoreItem> coinStoreItems{ get; protected set; }
	public static bool initialized { get; protected set; }

	public static void Initialize()
	{
		if (initialized)
		{
			return;
		}
		
		initialized= true;
		GRInAppPurchase.OnProductsRequested += OnProductsRequested;
		GRInAppPurchase.OnItemPurchased += OnItemPurchased;
		GRInAppPurchase.Initialize();
		magnet = GRInAppPurchase.items[magnetId];
		radar = GRInAppPurchase.items[radarId];
		powerBeak = GRInAppPurchase.items[powerBeakId];
		continueToken = GRInAppPurchase.items[continueId];
		dailyOutfit = GRInAppPurchase.items[dailyOutfitId];
		facebook = GRInAppPurchase.items[facebookId];
		twitter = GRInAppPurchase.items[twitterId];
		vungle = GRInAppPurchase.items[vungleId];
		penguins = GRInAppPurchase.items[penguinsId];
		coinPacks = new StoreItem[coinPackCount];
		
		for (int i = 0; i < coinPacks.Length; ++i)
		{
			coinPacks[i] = GRInAppPurchase.items[coinPackIdBase + i];
		}
		
		coinStoreItems = new List<StoreItem>(coinPackCount);
		RefreshCoinsList();
	}

	public static void RefreshCoinsList()
	{
		// The list is cleared and refilled in place, so anyone holding the list reference sees the
		// new contents. The packs always come first, in index order.
		coinStoreItems.Clear();
		for (int i = 0; i < coinPacks.Length; ++i)
		{
			coinStoreItems.Add(coinPacks[i]);
		}
		
		// Freebies follow the packs while they can be taken: a share until it is taken, the video
		// while one is available.
		StoreItem[] freebies = { facebook, twitter, vungle };
		for (int i = 0; i < freebies.Length; ++i)
		{
			if (freebies[i].available)
			{
				coinStoreItems.Add(freebies[i]);
			}
		}
	}

	protected static void OnProductsRequested(bool success)
	{
		if (!success)
		{
			// A failed request leaves onRefresh listeners unnotified, and the lists stay as they
			// were.
			return;
		}
		
		if (onRefresh != null)
		{
			onRefresh();
		}
	}

	protected static void OnItemPurchased(bool success)
	{
		if (!success)
		{
			return;
		}

		RefreshCoinsList();
		if (onRefresh != null)
		{
			onRefresh();
		}
	}
}
