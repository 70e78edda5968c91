/*
 * Names a set of up to four clothing items by id (hat, torso, accessory, skin) and looks each one
 * up in ProgressKeeper.wardrobe on every access. An id the wardrobe does not know gives null, and
 * every check here treats that as a slot the set does not use. Such a slot is skipped in the
 * counts and in equippable, and it is never reported as needed.
 */
using UnityEngine;

[System.Serializable]
public class CollectorSet
{
	public string name;
	[SerializeField, HideInInspector]
	protected int _hatId;
	[SerializeField, HideInInspector]
	protected int _torsoId;
	[SerializeField, HideInInspector]
	protected int _accessoryId;
	[SerializeField, HideInInspector]
	protected int _skinId;

	/// <summary>
	/// Arguments come in the order hat, torso, accessory, skin, then the set's name.
	/// </summary>
	public CollectorSet (int h, int t, int a, int s, string n)
	{
		_hatId = h;
		_torsoId = t;
		_accessoryId = a;
		_skinId = s;
		name = n;
	}

	// Get clothes
	public ClothingData hat {
		get {
			return ProgressKeeper.wardrobe[_hatId];
		}
	}
	
	public ClothingData torso {
		get {
			return ProgressKeeper.wardrobe[_torsoId];
		}
	}
	
	public ClothingData accessory {
		get {
			return ProgressKeeper.wardrobe[_accessoryId];
		}
	}
	
	public ClothingData skin {
		get {
			return ProgressKeeper.wardrobe[_skinId];
		}
	}

	public bool equippable {
		get {
			// Returns false at the first used slot with no unequipped copy. A set with no used
			// slots is equippable.
			if (hat != null && hat.available <= 0) {
				return false;
			}

			if (torso != null && torso.available <= 0) {
				return false;
			}
			
			if (accessory != null && accessory.available <= 0) {
				return false;
			}
			
			if (skin != null && skin.available <= 0) {
				return false;
			}
			
			return true;
		}
	}
	
	// Are all of these items owned?
	public bool complete {
		get {
			// True once every used slot is owned at least once, which is when acquiredItems equals
			// requiredItems.
			return !(needsHat || needsTorso || needsAccessory || needsSkin);
		}
	}
	
	// Count
	public int acquiredItems {
		get {
			int owned = 0;

			if (hat != null && hat.owned > 0) {
				owned++;
			}

			if (torso != null && torso.owned > 0) {
				owned++;
			}
			
			if (accessory != null && accessory.owned > 0) {
				owned++;
			}
			
			if (skin != null && skin.owned > 0) {
				owned++;
			}
			
			return owned;
		}
	}
	
	public int requiredItems {
		get {
			int items = 0;
			
			if (hat != null) {
				items++;
			}
			
			if (torso != null) {
				items++;
			}

			if (accessory != null) {
				items++;
			}

			if (skin != null) {
				items++;
			}

			return items;
		}
	}
	
	// Check if they need each clothing piece
	public bool needsHat {
		get {
			return NeedsClothingItem(_hatId);
		}
	}
	
	public bool needsTorso {
		get {
			return NeedsClothingItem(_torsoId);
		}
	}
	
	public bool needsAccessory {
		get {
			return NeedsClothingItem(_accessoryId);
		}
	}
	
	public bool needsSkin {
		get {
			return NeedsClothingItem(_skinId);
		}
	}
	
	protected bool NeedsClothingItem (int ind)
	{
		ClothingData d = ProgressKeeper.wardrobe[ind];
		
		if (d == null) {
			return false;
		}
		
		// An item counts as needed while its owned count is 0 or below.
		return d.owned <= 0;		
	}
}
