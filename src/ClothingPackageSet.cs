/*
 * Groups packages that are offered one after another and counts how many full rounds through them
 * have been completed, capped by maxRepeats when that is positive.
 */
using UnityEngine;

public class ClothingPackageSet : ScriptableObject {
	
	// consts
	public const string repeatCountKey = "_repeatCount";
	
	// inspector
	public ClothingPackage[] packages;
	public int maxRepeats;
	
	// properties
	public int timesRepeated { get; protected set; }
	public bool available { get { return this.maxRepeats <= 0 || this.timesRepeated < this.maxRepeats; } }
	
	// methods
	public void Load () {
		this.timesRepeated = ObfuscatedPrefs.GetInt(this.name + ClothingPackageSet.repeatCountKey, 0);
		for (int i = 0; i < this.packages.Length; i ++) {
			this.packages[i].Load();
		}
	}
	
	public void Save () {
		ObfuscatedPrefs.SetInt(this.name + ClothingPackageSet.repeatCountKey, this.timesRepeated);
		for (int i = 0; i < this.packages.Length; i ++) {
			this.packages[i].Save();
		}
	}
	
	public void RefreshRepeatCount () {
		if (this.packages.Length == 0) {
			return;
		}
		
		if (!this.available) {
			return;
		}
		for (int i = 0; i < this.packages.Length; i ++) {
			// p is the purchases made in the current round. Example: with maxPurchases 2, 4
			// purchases and 1 repeat, p is 2, so this package is finished. A package with no
			// purchase limit never finishes, and that stops the round from completing.
			int p = this.packages[i].timesPurchased - (this.timesRepeated * this.packages[i].maxPurchases);
			if (this.packages[i].maxPurchases > 0 && p >= this.packages[i].maxPurchases) {
				continue;
			}else{
				return;
			}
		}
		this.timesRepeated ++;
		
		// Recurses in case the purchases already cover further rounds; it stops once a package is
		// unfinished or the repeat cap is reached.
		this.RefreshRepeatCount();
	}
	
	public ClothingPackage GetTopPackage () {
		for (int i = 0; i < this.packages.Length; i ++) {
			int p = this.packages[i].timesPurchased - (this.timesRepeated * this.packages[i].maxPurchases);
			if (this.packages[i].maxPurchases > 0 && p >= this.packages[i].maxPurchases) {
				continue;
			}else{
				return this.packages[i];
			}
		}
		return null;
	}
	
}
