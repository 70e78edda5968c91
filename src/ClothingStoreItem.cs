/*
 * One of the store's rotating slots. It remembers which attachment type it shows, whether the item
 * is revealed and when it next refreshes, and it takes its item and price from the manager's
 * current tier for that type. Its state comes from the given save file or, when that is null, from
 * prefs keys suffixed with the slot index.
 */
using UnityEngine;

public class ClothingStoreItem {

	// const
	public const string typeKey = "storeItemType_";
	public const string refreshKey = "storeItemRefresh_";
	public const string showItemKey = "showItemKey_";

	// props
	protected int _index;
	protected ClothingStoreManager _manager;
	
	public AttachmentType type { get; protected set; }
	public System.DateTime nextRefreshTime { get; protected set; }
	public System.TimeSpan nextRefreshCountdown { get { return this.nextRefreshTime.Subtract(System.DateTime.UtcNow); } }
	public int coins { get; protected set; }
	public ClothingData data { get; protected set; }
	public bool showItem { get; protected set; }
	
	// events
	public System.Action onRefresh;

	public ClothingStoreItem (ClothingStoreManager m, int i, ObfuscatedFile file) {
		this._manager = m;
		this._index = i;
		
		if (file == null) {
			this.type = (AttachmentType)ObfuscatedPrefs.GetInt(typeKey + this._index, this._index);
			// Defaults: the type equals the slot index, the item is revealed with one chance in
			// four, and the refresh is an hour away.
			this.showItem = ObfuscatedPrefs.GetBool(showItemKey + this._index, Random.Range(0,4)==0);
			this.nextRefreshTime = ObfuscatedPrefs.GetDateTime(refreshKey + this._index, System.DateTime.UtcNow.AddSeconds(3600));
		}else{
			this.type = (AttachmentType)file.GetInt(typeKey + this._index, this._index);
			this.showItem = file.GetBool(showItemKey + this._index, Random.Range(0,4)==0);
			this.nextRefreshTime = file.GetDateTime(refreshKey + this._index, System.DateTime.UtcNow.AddSeconds(3600));
		}
		
		
		ClothingStoreTier hatTier = this._manager.TierForType(this.type);
		this.data = ProgressKeeper.wardrobe[hatTier.currentItemId];
		
		this.coins = hatTier.coins;
		
		// A saved refresh time more than an hour ahead is pulled back to now, so the manager's
		// next Update refreshes the slot.
		System.TimeSpan timeLeft = this.nextRefreshTime - System.DateTime.UtcNow;
		if (timeLeft.TotalSeconds > 3600) {
			this.nextRefreshTime = System.DateTime.UtcNow;
		}
	}
	
	public void Save (ObfuscatedFile file) {
		file.SetInt(typeKey + this._index, (int)this.type);
		file.SetDateTime(refreshKey + this._index, this.nextRefreshTime);
		file.SetBool(showItemKey + this._index, this.showItem);
	}
	
	public void Refresh (AttachmentType t) {
		this.SetType(t);
		
		if (onRefresh != null) {
			onRefresh();
		}
	}
	
	/// <summary>
	/// Refreshes the tier so that it chooses a new item, then re-rolls the reveal flag and restarts
	/// the hour countdown; onRefresh is not raised here.
	/// </summary>
	public void SetType (AttachmentType t) {
		this.type = t;
		
		ClothingStoreTier hatTier = this._manager.TierForType(this.type);
		hatTier.Refresh();
		this.data = ProgressKeeper.wardrobe[hatTier.currentItemId];
		this.coins = hatTier.coins;
		
		this.showItem = Random.Range(0,4)==0;
		
		this.nextRefreshTime = System.DateTime.UtcNow.AddSeconds(3600);
	}
	
	public ClothingData[] Purchase () {
		return this._manager.PurchaseItem(this);
	}
}
