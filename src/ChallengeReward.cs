/*
 * Holds four wardrobe ids for a challenge reward; claiming it looks each id up in the shared
 * wardrobe, calls Acquire on every entry found and returns those entries as an array.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeReward : ScriptableObject {
	
	// props
	public string displayName;
	public int hatId;
	public int torsoId;
	public int accessoryId;
	public int skinId;
	
	// methods
	public ClothingData[] Claim () {
		// Each id is looked up once and null lookups are skipped, so the result holds zero to four
		// items in hat, torso, accessory, skin order.
		List<ClothingData> list = new List<ClothingData>(4);
		ClothingData hat = this.hat;
		ClothingData torso = this.torso;
		ClothingData accessory = this.accessory;
		ClothingData skin = this.skin;
		
		if (hat != null) {
			hat.Acquire();
			list.Add(hat);
		}
		if (torso != null) {
			torso.Acquire();
			list.Add(torso);
		}
		if (accessory != null) {
			accessory.Acquire();
			list.Add(accessory);
		}
		if (skin != null) {
			skin.Acquire();
			list.Add(skin);
		}
		
		return list.ToArray();
	}
	
	// read only
	public ClothingData hat {
		// Every read looks the id up again, so the getters reflect the wardrobe at the moment of
		// access.
		get {
			return ProgressKeeper.wardrobe[this.hatId];
		}
	}
	public ClothingData torso {
		get {
			return ProgressKeeper.wardrobe[this.torsoId];
		}
	}
	public ClothingData accessory {
		get {
			return ProgressKeeper.wardrobe[this.accessoryId];
		}
	}
	public ClothingData skin {
		get {
			return ProgressKeeper.wardrobe[this.skinId];
		}
	}
	
}
