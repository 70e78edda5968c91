/*
 * Holds a tier's milestone settings and, for each clothing piece, a purchase count stored under a
 * key built from the tier name and the piece id. Purchase, reset and repair each mark the item
 * dirty, so the next Save writes it.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class ClothingTierMilestone {
	
	/// <summary>
	/// The purchase total at which this milestone stops applying; uncommons and rares are reserved
	/// from it and the rest are commons.
	/// </summary>
	public int purchases;
	public int uncommons;
	public int rares;
	public int[] commonDuplicates;
	public int[] uncommonDuplicates;
	public int[] rareDuplicates;
}

public class ClothingTierItem {

	// const
	public const string clothingTierBase = "clothingTierItem_";
	
	// props
	public int id { get; protected set; }
	public int purchaseCount { get; protected set; }
	
	// flags
	protected bool _dirty;

	public ClothingTierItem (string n, int i, ObfuscatedFile file) {
		this.id = i;
		if (file == null) {
			// Counts read from prefs are marked dirty, so they are copied into the file on the
			// next save.
			this.purchaseCount = ObfuscatedPrefs.GetInt(clothingTierBase + n + ":::" + this.id, 0);
			this._dirty = true;
		}else{
			this.purchaseCount = file.GetInt(clothingTierBase + n + ":::" + this.id, 0);
		}
	}
	
	public void Save(string n, ObfuscatedFile file) {
		if (!this._dirty) {
			return;
		}
		this._dirty = false;
		file.SetInt(clothingTierBase + n + ":::" + this.id, this.purchaseCount);
	}
	
	public bool Repair (int maxCount) {
		// An over-limit count is zeroed rather than clamped; the return value says whether
		// anything changed.
		if (this.purchaseCount > maxCount) {
			Debug.LogWarning("Repaired Item: " + ProgressKeeper.wardrobe[this.id].displayName + ": " + this.purchaseCount + ": " + maxCount);
			this.purchaseCount = 0;
			this._dirty = true;
			return true;
		}
		return false;
	}
	
	public void OnPurchased () {
		this.purchaseCount ++;
		this._dirty = true;
	}
	
	public void Reset () {
		this.purchaseCount = 0;
		this._dirty = true;
	}
}
