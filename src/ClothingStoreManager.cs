/*
 * Runs the clothing store: three slots, each showing the current item of one attachment type,
 * backed by per-type arrays of tiers that are used in order until exhausted. LoadProgress loads
 * every tier before building the slots, because each slot reads its tier while it is being
 * constructed; SaveProgress writes tiers and slots but flushes the save file only when asked.
 * Update and PurchaseItem move a slot to a new type chosen so that no two slots share one, and
 * Repair restores that rule if saved data broke it.
 */
using UnityEngine;

public class ClothingStoreManager : ScriptableObject {
	
	// const
	public const int refreshRate = 3600;
	public const string path = "ClothingPackages/ClothingStoreManager";
	public const string saveFilePath = "monsterCamp";
	
	// inspector
	public ClothingStoreTier[] hatTiers;
	public ClothingStoreTier[] torsoTiers;
	public ClothingStoreTier[] accessoryTiers;
	public ClothingStoreTier[] skinTiers;
	
	// props
	public ClothingStoreItem[] items { get; protected set; }
	protected ObfuscatedFile _saveFile;
	
	// methods
	public static ClothingStoreManager Load () {
		// Loads the asset from Resources; a missing asset only logs a warning and returns null.
		ClothingStoreManager manager = Resources.Load(ClothingStoreManager.path) as ClothingStoreManager;
		if (manager == null) {
			Debug.LogWarning("No clothing packages scriptable object!");
		}
		return manager;
	}
	
	public void LoadProgress (bool fromPrefs = false) {
		if (this._saveFile == null) {
			this._saveFile = new ObfuscatedFile(ClothingStoreManager.saveFilePath);
		}
		// With fromPrefs set, the slots receive no file and read prefs keys instead, while the
		// tiers get the flag and pick their own source.
		ObfuscatedFile file = fromPrefs ? null : this._saveFile;
		
		this.LoadTiers(this.hatTiers, fromPrefs);
		this.LoadTiers(this.torsoTiers, fromPrefs);
		this.LoadTiers(this.accessoryTiers, fromPrefs);
		this.LoadTiers(this.skinTiers, fromPrefs);
		
		this.items = new ClothingStoreItem[3];
		for (int i = 0; i < this.items.Length; i ++) {
			this.items[i] = new ClothingStoreItem(this, i, file);
		}
	}
	
	public void SaveProgress (bool saveFiles = false) {
		this.SaveTiers(this.hatTiers, saveFiles);
		this.SaveTiers(this.torsoTiers, saveFiles);
		this.SaveTiers(this.accessoryTiers, saveFiles);
		this.SaveTiers(this.skinTiers, saveFiles);
		
		// Requires LoadProgress to have run, since it creates both the slots and the save file.
		for (int i = 0; i < this.items.Length; i ++) {
			this.items[i].Save(this._saveFile);
		}
		
		if (saveFiles) {
			this._saveFile.Save();
		}
	}
	
	public void Update () {
		for (int i = 0; i < this.items.Length; i ++) {
			// Each call checks every slot against the current time; a slot that is due gets a new
			// type and item.
			if (this.items[i].nextRefreshTime <= System.DateTime.UtcNow) {
				this.items[i].Refresh(this.NextType(this.items[i]));
			}
		}
	}
	
	public ClothingData[] PurchaseItem (ClothingStoreItem c) {
		ClothingStoreTier tier = TierForType(c.type);
		// The slot's reveal flag is passed along, then the slot switches type, which also makes
		// the new tier choose its next item.
		ClothingData[] d = tier.PurchaseItem(c.showItem);
		c.SetType(this.NextType(c));
		return d;
	}
	
	public ClothingData ClothingForType (AttachmentType type) {
		ClothingStoreTier tier = TierForType(type);
		return ProgressKeeper.wardrobe[tier.currentItemId];
	}
	
	public ClothingStoreTier TierForType (AttachmentType type) {
		ClothingStoreTier tier;
		switch (type) {
			case AttachmentType.HAT:
				tier = this.TopClothingTier(this.hatTiers);
				break;
			case AttachmentType.TORSO:
				tier = this.TopClothingTier(this.torsoTiers);
				break;
			case AttachmentType.ACCESSORY:
				tier = this.TopClothingTier(this.accessoryTiers);
				break;
			default:
				tier = this.TopClothingTier(this.skinTiers);
				break;
		}
		
		// When even the last tier is used up, it is reset and sold from again.
		if (!tier.available) {
			tier.Reset();
		}
		return tier;
	}
	
	public void Repair () {
		this.RepairTiers(this.hatTiers);
		this.RepairTiers(this.torsoTiers);
		this.RepairTiers(this.accessoryTiers);
		this.RepairTiers(this.skinTiers);
		
		bool hasHat = false;
		bool hasTorso = false;
		bool hasAccessory = false;
		bool hasSkin = false;
		
		bool badType = false;
		
		for (int i = 0; i < this.items.Length; i ++) {
			switch (this.items[i].type) {
				case AttachmentType.HAT:
					if (hasHat) {
						badType = true;
					}else{
						hasHat = true;
					}
					break;
				case AttachmentType.TORSO:
					if (hasTorso) {
						badType = true;
					}else{
						hasTorso = true;
					}
					break;
				case AttachmentType.ACCESSORY:
					if (hasAccessory) {
						badType = true;
					}else{
						hasAccessory = true;
					}
					break;
				case AttachmentType.SKIN:
					if (hasSkin) {
						badType = true;
					}else{
						hasSkin = true;
					}
					break;
			}
		}
		// If any type is duplicated, every slot is reassigned the type whose enum value equals its
		// index.
		if (badType) {
			for (int i = 0; i < this.items.Length; i ++) {
				this.items[i].SetType((AttachmentType)i);
			}
		}
	}
	
	public int TimesClothingPurchased (ClothingData data) {
		switch (data.type) {
			case AttachmentType.HAT:
				return this.CountItemPurchased(this.hatTiers, data);
			case AttachmentType.TORSO:
				return this.CountItemPurchased(this.torsoTiers, data);
			case AttachmentType.ACCESSORY:
				return this.CountItemPurchased(this.accessoryTiers, data);
			default:
				return this.CountItemPurchased(this.skinTiers, data);
		}
	}
	
	/// <summary>
	/// Returns the first tier not yet exhausted, or the last tier when all are exhausted.
	/// </summary>
	protected ClothingStoreTier TopClothingTier (ClothingStoreTier[] tiers) {
		for (int i = 0; i < tiers.Length; i ++) {
			if (!tiers[i].available) {
				continue;
			}else{
				return tiers[i];
			}
		}
		return tiers[tiers.Length-1];
	}
	
	/// <summary>
	/// Collects the types held by the other slots, takes the first two free ones in hat, torso,
	/// accessory, skin order, and returns one of them at random. Example: a HAT slot whose
	/// neighbours hold TORSO and ACCESSORY gets HAT or SKIN with equal odds, so a slot may keep its
	/// type.
	/// </summary>
	protected AttachmentType NextType (ClothingStoreItem c) {
		bool hat = false;
		bool torso = false;
		bool acc = false;
		bool skin = false;
		
		for (int i = 0; i < this.items.Length; i ++) {
			if (this.items[i] == c) {
				continue;
			}
			switch (this.items[i].type) {
				case AttachmentType.HAT:
					hat = true;
					break;
				case AttachmentType.TORSO:
					torso = true;
					break;
				case AttachmentType.ACCESSORY:
					acc = true;
					break;
				case AttachmentType.SKIN:
					skin = true;
					break;
			}
		}
		
		// The HAT and TORSO defaults are used only when no free type remains for that pick.
		AttachmentType zero = AttachmentType.HAT;
		if (!hat) {
			zero = AttachmentType.HAT;
			hat = true;
		}else if (!torso) {
			zero = AttachmentType.TORSO;
			torso = true;
		}else if (!acc) {
			zero = AttachmentType.ACCESSORY;
			acc = true;
		}else if (!skin) {
			zero = AttachmentType.SKIN;
			skin = true;
		}
		
		AttachmentType one = AttachmentType.TORSO;
		if (!hat) {
			one = AttachmentType.HAT;
			hat = true;
		}else if (!torso) {
			one = AttachmentType.TORSO;
			torso = true;
		}else if (!acc) {
			one = AttachmentType.ACCESSORY;
			acc = true;
		}else if (!skin) {
			one = AttachmentType.SKIN;
			skin = true;
		}
		
		int i0 = Random.Range(0,2);
		return i0 == 0 ? zero : one;
	}
	
	protected void LoadTiers (ClothingStoreTier[] tiers, bool fromPrefs) {
		for (int i = 0; i < tiers.Length; i ++) {
			tiers[i].Load(fromPrefs);
		}
	}
	
	protected void SaveTiers (ClothingStoreTier[] tiers, bool saveFiles) {
		for (int i = 0; i < tiers.Length; i ++) {
			tiers[i].Save(saveFiles);
		}
	}
	
	protected void RepairTiers (ClothingStoreTier[] tiers) {
		for (int i = 0; i < tiers.Length; i ++) {
			tiers[i].Repair();
		}
	}
	
	/// <summary>
	/// Sums the item's purchase count over every tier of its type.
	/// </summary>
	protected int CountItemPurchased (ClothingStoreTier[] tiers, ClothingData data) {
		int c = 0;
		for (int i = 0; i < tiers.Length; i ++) {
			c += tiers[i].PurchaseCount(data);
		}
		return c;
	}
}
