/*
 * Draws a random clothing item in three steps: a weighted pick of slot (hat, torso, accessory or
 * skin), then a weighted pick of rarity tier within that slot's wardrobe collection, then a
 * uniform pick from that tier.
 */
using UnityEngine;

public class RandomClothingItem : ScriptableObject {
	public float hatOdds;
	public float torsoOdds;
	public float accessoryOdds;
	public float skinOdds;
	
	public float commonOdds;
	public float uncommonOdds;
	public float rareOdds;
	
	public ClothingData GetClothing() {
		// Figure out which clothing type we race for
		float clothingChoose = Random.Range(0.0f, hatOdds + torsoOdds + accessoryOdds + skinOdds);
		AttachmentType type;
		
		if((clothingChoose -= hatOdds) <= 0.0f) {
			type = AttachmentType.HAT;
		}
		else if((clothingChoose -= torsoOdds) <= 0.0f) {
			type = AttachmentType.TORSO;
		}
		else if((clothingChoose -= accessoryOdds) <= 0.0f) {
			type = AttachmentType.ACCESSORY;
		}
		else {
			type = AttachmentType.SKIN;
		}
		
		// Now pick a clothing item out of that collection
		ClothingCollection collection;
		switch(type) {
		case AttachmentType.HAT:
			collection = ProgressKeeper.wardrobe.hats;
			break;
		case AttachmentType.TORSO:
			collection = ProgressKeeper.wardrobe.torsos;
			break;
		case AttachmentType.ACCESSORY:
			collection = ProgressKeeper.wardrobe.accessories;
			break;
		default:
			collection = ProgressKeeper.wardrobe.skins;
			break;
		}
		
		// Now select the commonness
		float commonChoose = Random.Range(0.0f, commonOdds + uncommonOdds + rareOdds);
		// The rarity weights use the same cumulative walk. The chosen tier's array must not be
		// empty, because index 0 of an empty array throws.
		if((commonChoose -= commonOdds) <= 0.0f) {
			return collection.common[Random.Range(0, collection.common.Length)];
		}
		else if((commonChoose -= uncommonOdds) <= 0.0f) {
			return collection.uncommon[Random.Range(0, collection.uncommon.Length)];
		}
		else {
			return collection.rare[Random.Range(0, collection.rare.Length)];
		}
	}
}
