/*
 * One slot in a package: it holds a current clothing id and rolls a new one from whichever source
 * is assigned, persisting the id under a key built from the package name and slot index.
 */
using UnityEngine;

[System.Serializable]
public class ClothingPackageItem {

	// const
	public const string itemIdKey = "_packageItemId_";
	
	// inspector
	public ClothingSetTreasure clothingSet;
	public PenguinAttachment clothing;
	public RandomizedClothingList randomList;
	public RandomClothingItem random;
	
	// properties
	public int itemId { get; protected set; }
	/// <summary>
	/// Only a slot with a fixed clothing piece and no clothing set counts as non-random.
	/// </summary>
	public bool isRandom {
		get {
			if (this.clothingSet != null) {
				return true;
			}
			if (this.clothing != null) {
				return false;
			}
			return true;
		}
	}
	
	// methods
	public void Load (string name, int index) {
		
		// The random list loads its own state first so that GetNextItem below can draw from it.
		if (this.randomList != null) {
			randomList.Load();
		}
		
		this.itemId = ObfuscatedPrefs.GetInt(name + ClothingPackageItem.itemIdKey + index, -1);
		if (this.itemId == -1) {
			this.itemId = this.GetNextItem().id;
		}
	
	}
	
	public void Save (string name, int index) {
		
		if (this.randomList != null) {
			randomList.Save();
		}
		
		ObfuscatedPrefs.SetInt(name + ClothingPackageItem.itemIdKey + index, this.itemId);
	}
	
	public void OnPurchase () {
		if (this.randomList != null) {
			this.randomList.OnPurchased(this.itemId);
		}
		this.itemId = this.GetNextItem().id;
	}
	
	public void Refresh () {
		this.itemId = this.GetNextItem().id;
	}
	
	/// <summary>
	/// Sources are tried in order: clothing set, fixed clothing, random list, and finally the
	/// random item as the fallback.
	/// </summary>
	protected ClothingData GetNextItem () {
		if (this.clothingSet != null) {
			return ProgressKeeper.wardrobe[this.clothingSet.GenerateData()];
		} else if (this.clothing != null){
			return ProgressKeeper.wardrobe[this.clothing.id];
		}else if (this.randomList != null) {
			return this.randomList.GetClothing();
		}
		return this.random.GetClothing();
	}
}
