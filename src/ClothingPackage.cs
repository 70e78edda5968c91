/*
 * Models a purchasable clothing package whose price and refresh interval grow with the number of
 * times it has been bought. Load restores the purchase count, item ids and shown item from prefs
 * keys prefixed with the asset name, derives coins and refreshRate from them, then runs Update
 * once; Save writes the same keys back. Update re-rolls every item once the stored refresh time
 * has passed, and Refresh raises onRefresh afterwards so listeners can redraw.
 */
using System.Linq;
using UnityEngine;

using System;

public class ClothingPackage : ScriptableObject {

	// consts
	public const string shownItemKey = "_shownItem";
	public const string refreshTimeKey = "_refreshTime";
	
	// inspector
	public string packageName;
	public int minCoins;
	public int maxCoins;
	public int coinsIncrement;
	public int maxPurchases;
	public int minRefreshRate;
	public int maxRefreshRate;
	public int refreshRateIncrement;
	public ClothingPackageItem[] items;
	public ClothingPackageInfo[] info;
	public bool showPackageContents;
	public bool showItem;
	
	[SerializeField, HideInInspector]
	public string description;
	
	// properties
	public int coins { get; protected set; }
	public int refreshRate { get; protected set; }
	public int shownItemId { get; protected set; }
	public int timesPurchased { get; protected set; }
	public DateTime nextRefreshTime { get; protected set; }
	public TimeSpan nextRefreshCountdown { get { return this.nextRefreshTime.Subtract(DateTime.UtcNow); } }
	/// <summary>
	/// Compares against the player's current coin total; an equal amount counts as affordable.
	/// </summary>
	public bool canPurchase { get { return this.coins <= ProgressKeeper.coins; } }
	public bool timed { get { return this.refreshRate > 0; } }
	
	// events
	public Action onRefresh;
	
	// methods
	public ClothingData[] Purchase () {
		return null;
	}
	
	
	public void Load () {
		
		this.timesPurchased = ObfuscatedPrefs.GetInt(this.name + "_tP", 0);
		
		// Items read their stored ids by position, so reordering the items array changes which
		// saved id each one gets.
		for (int i = 0; i < this.items.Length; i++) {
			this.items[i].Load(this.name, i);
		}
		
		// -1 marks that no choice was stored, which triggers a fresh pick.
		this.shownItemId = ObfuscatedPrefs.GetInt(this.name + shownItemKey, -1);
		if (this.shownItemId == -1) {
			this.SetShownItem();
		}
		
		// set max coins
		this.coins = this.minCoins + (this.timesPurchased * this.coinsIncrement);
		if (this.maxCoins > this.minCoins) {
			this.coins = Mathf.Min(this.coins, this.maxCoins);
		}
		
		// set max refresh rate (in seconds)
		this.refreshRate = this.minRefreshRate + (this.timesPurchased * this.refreshRateIncrement);
		if (this.maxRefreshRate > this.minRefreshRate) {
			this.refreshRate = Mathf.Min(this.refreshRate, this.maxRefreshRate);
		}
		
		// refresh time
		this.nextRefreshTime = ObfuscatedPrefs.GetDateTime(this.name + refreshTimeKey, DateTime.UtcNow.AddSeconds(this.refreshRate));
		
		this.Update();
		
	}
	
	public void Save () {
		
		ObfuscatedPrefs.SetInt(this.name + "_tP", this.timesPurchased);
		
		for (int i = 0; i < this.items.Length; i++) {
			this.items[i].Save(this.name, i);
		}
		
		ObfuscatedPrefs.SetInt(this.name + shownItemKey, this.shownItemId);
		ObfuscatedPrefs.SetDateTime(this.name + refreshTimeKey, this.nextRefreshTime);
		
	}
	
	public void Update () {
		// A rate of zero disables refreshing.
		if (this.refreshRate == 0) {
			return;
		}
		DateTime now = DateTime.UtcNow;
		if (now > this.nextRefreshTime) {
			this.Refresh();
			this.nextRefreshTime = now.AddSeconds(this.refreshRate);
		}
	}
	
	public void Refresh () {
		for (int i = 0; i < this.items.Length; i++) {
			this.items[i].Refresh();
		}
		this.SetShownItem();
		this.nextRefreshTime = DateTime.UtcNow.AddSeconds(this.refreshRate);
		
		if (onRefresh != null) {
			onRefresh();
		}
	}
	
	protected void SetShownItem () {
		if (!this.showItem) {
			this.shownItemId = -1;
			return;
		}
		
		int nonrandomId = -1;
		// Keeps the last non-random item in the array; only if there is none is a random item's id
		// shown.
		for (int i = 0; i < this.items.Length; i++) {
			if (this.items[i].isRandom) {
				continue;
			}
			nonrandomId = this.items[i].itemId;
		}
		
		if (nonrandomId == -1) {
			int index = UnityEngine.Random.Range(0, items.Length);
			nonrandomId = this.items[index].itemId;
		}
		
		this.shownItemId = nonrandomId;
	}
}
