using UnityEngine;
using Xunit;

/// <summary>
/// J16 freebies, listed in the coin store and bought like any store item through UIIAPBlocker
/// (the only caller of StoreItem.Purchase), and J17 treasure chests, banked in a level and opened
/// at the tower's end.
/// </summary>
public class RewardTests
{
	[Fact]
	public void TheCoinStoreListsTheFreebiesAndATappedShareGrantsItsCoinsOnceAndDropsOut()
	{
		CustomizerScene s = CustomizerScene.Load();
		s.coinStore.Show();
		EngineHost.Frames(60);
		// After the three packs, the shares; no video is available.
		UICoinListElement[] entries = s.coinList.GetComponentsInChildren<UICoinListElement>();
		Assert.Equal(5, entries.Length);
		Assert.Equal(AdventureBeaksIAP.facebook.title, entries[3].title.text);
		Assert.Equal(AdventureBeaksIAP.twitter.title, entries[4].title.text);
		Assert.Equal(AdventureBeaksIAP.twitter.buyText, entries[4].price.text);

		// Twitter, the fifth entry, 2 units each from the top of the list.
		int coins = ProgressKeeper.coins;
		SceneParts.Tap(s.hudCamera, s.coinList.transform.position + new Vector3(0f, -7f, 0f));
		Assert.Equal(coins + 1000, ProgressKeeper.coins);
		Assert.Contains(FreebieItem.twitterURL, EngineHost.openedUrls);
		Assert.False(ProgressKeeper.madePurchase);
		entries = s.coinList.GetComponentsInChildren<UICoinListElement>();
		Assert.Equal(4, entries.Length);
		Assert.Equal(AdventureBeaksIAP.facebook.title, entries[3].title.text);

		// Showing the store again rebuilds the list: the share stays out, the video now comes in.
		HZIncentivizedAd.makeAvailable("abreward");
		s.coinStore.Show();
		entries = s.coinList.GetComponentsInChildren<UICoinListElement>();
		Assert.Equal(AdventureBeaksIAP.vungle.title, entries[4].title.text);
	}

	[Fact]
	public void ARewardedVideoGrantsItsCoinsOnlyWhenWatched()
	{
		FreshInstall.Launch();
		new GameObject("HeyZapController").AddComponent<HeyZapController>();
		UIIAPBlocker blocker = PurchaseTests.CreateBlocker();
		int coins = ProgressKeeper.coins;
		bool input = InputManager.allowInput;

		blocker.PurchaseItem(AdventureBeaksIAP.vungle);
		HZIncentivizedAd.makeAvailable("abreward", false);
		blocker.PurchaseItem(AdventureBeaksIAP.vungle);
		Assert.Equal(coins, ProgressKeeper.coins);
		Assert.False(GRInAppPurchase.purchasingItem);
		Assert.Equal(input, InputManager.allowInput);

		HZIncentivizedAd.makeAvailable("abreward", true);
		blocker.PurchaseItem(AdventureBeaksIAP.vungle);
		Assert.Equal(coins + 300, ProgressKeeper.coins);
		Assert.False(ProgressKeeper.madePurchase);
	}

	[Fact]
	public void ABankedChestOpensAtTheTowersEndGrantsItsTreasureAndIsRecordedOpened()
	{
		FreshInstall.Launch();
		const string chestId = "c0000000000000000000000000000001";
		GameState.currentWorld = ProgressKeeper.worldRegistry[1];
		GameState.currentTower = GameState.currentWorld[0];
		int magnets = ProgressKeeper.coinMagnets;

		UIChestBank bank = CreateChestBank();
		TreasureChest.LoadTreasures();
		GameObject chestObject = Object.Instantiate(Resources.Load("LevelPrefabs/TreasureChest", typeof(GameObject))) as GameObject;
		TreasureChest chest = chestObject.GetComponent<TreasureChest>();
		chest.treasureId = 2;
		chest.SetId(chestId);
		chest.Grab();

		bank.BankChest(chest);
		EngineHost.Frames(120);
		Assert.Single(bank.chests);

		TowerEndManager manager = new GameObject("LevelManager").AddComponent<TowerEndManager>();
		manager.OpenBankedChests();
		EngineHost.Frames(300);
		Assert.Empty(bank.chests);
		Assert.Equal(magnets + 1, ProgressKeeper.coinMagnets);
		Assert.True(GameState.currentTower.GetTreasureChestOpened(chestId));
	}

	/// <summary>
	/// The game scene's chest bank: the HUD and main cameras, the bank icon, the drop area and the
	/// chest that drops from the bank.
	/// </summary>
	static UIChestBank CreateChestBank()
	{
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
		Camera hud = new GameObject("HUD Camera").AddComponent<Camera>();
		hud.enabled = false;
		Area area = new GameObject("DropArea").AddComponent<Area>();
		area.transform.position = new Vector3(0f, 2f, 0f);
		area.bounds = new Bounds(Vector3.zero, new Vector3(4f, 0f, 0f));

		GameObject prefab = EngineHost.CreatePrefab("EndOfLevelChest");
		prefab.AddComponent<BoxCollider>();
		prefab.AddComponent<Rigidbody>();
		EndOfLevelChest chestPrefab = prefab.AddComponent<EndOfLevelChest>();
		chestPrefab.box = SceneParts.PrefabChild(prefab, "Box").transform;
		chestPrefab.lid = SceneParts.PrefabChild(prefab, "Lid").transform;

		GameObject bankObject = new GameObject("UIChestBank");
		bankObject.SetActive(false);
		UIChestBank bank = bankObject.AddComponent<UIChestBank>();
		bank.hudCamera = hud;
		bank.bankTarget = new GameObject("BankIcon").transform;
		bank.dropArea = area;
		bank.chestPrefab = chestPrefab;
		bank.display = SceneParts.TextWidget(null, "ChestCount", Vector3.zero);
		bankObject.SetActive(true);
		return bank;
	}

	/// <summary>
	/// The game scene's LevelManager at the end of its tower, with no run: its floor is at y 0 and
	/// it updates nothing. OpenBankedChests starts the manager's own chest opening.
	/// </summary>
	class TowerEndManager : LevelManager
	{
		protected override Vector3 _levelStart
		{
			get { return Vector3.zero; }
		}

		protected override void LateUpdate()
		{
		}

		protected override void OnDestroy()
		{
		}

		public void OpenBankedChests()
		{
			StartCoroutine(OpenChests());
		}
	}
}
