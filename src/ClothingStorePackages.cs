/*
 * Offers at most one package from each of three set groups. LoadProgress restores the purchase
 * total and every set, then builds the available list; each purchase raises the total and rebuilds
 * the list. Update forwards to the listed packages so their timers can refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothingStorePackages : ScriptableObject {
	
	// consts
	public const string path = "ClothingPackages/ClothingPackages";
	public const string purchasedKey = "totalPackagesPurchased";
	
	// inspector
	public ClothingPackageSet[] firstSets;
	public ClothingPackageSet[] secondSets;
	public ClothingPackageSet[] thirdSets;
	
	// props
	public List<ClothingPackage> availablePackages { get; protected set; }
	public int totalPurchasedPackages { get; protected set; }

	// methods
	public static ClothingStorePackages Load () {
		ClothingStorePackages packages = Resources.Load(ClothingStorePackages.path) as ClothingStorePackages;
		if (packages == null) {
			Debug.LogWarning("No clothing packages scriptable object!");
		}
		return packages;
	}
	
	public void RefreshAvailablePackages () {
		// Requires LoadProgress to have run first, since that creates this list.
		this.availablePackages.Clear();
		this.AddSetToAvailable(this.firstSets);
		this.AddSetToAvailable(this.secondSets);
		this.AddSetToAvailable(this.thirdSets);
		// Newly listed packages run their refresh check right away.
		this.Update();
	}
	
	public void LoadProgress () {
		this.totalPurchasedPackages = ObfuscatedPrefs.GetInt(ClothingStorePackages.purchasedKey, 0);
		this.availablePackages = new List<ClothingPackage>(3);
		
		this.LoadSets(this.firstSets);
		this.LoadSets(this.secondSets);
		this.LoadSets(this.thirdSets);
		
		this.RefreshAvailablePackages();
	}
	
	public void SaveProgress () {
		ObfuscatedPrefs.SetInt(ClothingStorePackages.purchasedKey, this.totalPurchasedPackages);
		
		this.SaveSets(this.firstSets);
		this.SaveSets(this.secondSets);
		this.SaveSets(this.thirdSets);
	}
	
	public void Update () {
		for (int i = 0; i < this.availablePackages.Count; i ++) {
			this.availablePackages[i].Update();
		}
	}
	
	/// <summary>
	/// Only the counter and the list change here; the bought package's own purchase count is not
	/// touched.
	/// </summary>
	public void OnPackagePurchased () {
		this.totalPurchasedPackages ++;
		this.RefreshAvailablePackages();
	}
	
	protected void AddSetToAvailable (ClothingPackageSet[] sets) {
		// Repeat counts are advanced for every set before any set is queried, so exhausted rounds
		// roll over first.
		for (int i = 0; i < sets.Length; i ++) {
			sets[i].RefreshRepeatCount();
		}
		// Adds the top package of the first available set that still has one, then stops; a group
		// with no such set adds nothing.
		for (int i = 0; i < sets.Length; i ++) {
			if (!sets[i].available) {
				continue;
			}
			ClothingPackage package = sets[i].GetTopPackage();
			if (package == null) {
				continue;
			}
			this.availablePackages.Add(package);
			return;
		}
	}
	
	protected void SaveSets (ClothingPackageSet[] sets) {
		for (int i = 0; i < sets.Length; i ++) {
			sets[i].Save();
		}
	}
	protected void LoadSets (ClothingPackageSet[] sets) {
		for (int i = 0; i < sets.Length; i ++) {
			sets[i].Load();
		}
	}
}
