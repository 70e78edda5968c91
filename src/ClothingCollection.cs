using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pieces of one attachment type split by rarity; pieces of any other rarity are left out.
/// </summary>
[System.Serializable]
public class ClothingCollection
{
	// Lists of ClothingData
	public ClothingData[] common;
	public ClothingData[] uncommon;
	public ClothingData[] rare;
	
	
	// Constructor
	public ClothingCollection (List<PenguinAttachment> clothes)
	{
		List<ClothingData> commonList = new List<ClothingData>();
		List<ClothingData> uncommonList = new List<ClothingData>();
		List<ClothingData> rareList = new List<ClothingData>();
		
		// Add the clothes to the respective list
		foreach (PenguinAttachment s in clothes) {
			if (s.rarity == AttachmentRarity.COMMON) {
				// A new ClothingData is built per asset, so counts loaded later live on these
				// objects and not on the assets.
				commonList.Add (new ClothingData(s));				
				
			} else if (s.rarity == AttachmentRarity.UNCOMMON) {
				uncommonList.Add (new ClothingData(s));				
				
			} else if (s.rarity == AttachmentRarity.RARE) {
				rareList.Add (new ClothingData(s));	
			
			} else {
				//pass!
			}
		}
		
		// Convert and store lists
		common = commonList.ToArray();
		uncommon = uncommonList.ToArray();
		rare = rareList.ToArray();
	}
	
	// Number of unique owned
	public int uniqueCommons {
		get {
			// Unique counts pieces with at least one copy; total counts every copy, so 3 copies of
			// one hat give unique 1 and total 3.
			return UniqueOwned(common);
		}
	}
	
	public int uniqueUncommons {
		get {
			return UniqueOwned(uncommon);
		}
	}
	
	public int uniqueRares {
		get {
			return UniqueOwned(rare);
		}
	}
	
	// Number of items
	public int totalCommons {
		get {
			return TotalOwned(common);
		}
	}
	
	public int totalUncommons {
		get {
			return TotalOwned(uncommon);
		}
	}

	public int totalRares {
		get {
			return TotalOwned(rare);
		}
	}
	
	// Total unique
	public int uniqueItems {
		get {
			return UniqueOwned(common) + UniqueOwned(uncommon) + UniqueOwned(rare);
		}
	}
	
	// Total items
	public int totalItems {
		get {
			return TotalOwned(common) + TotalOwned(uncommon) + TotalOwned(rare);
		}
	}
	
	// Total clothes in this collection
	public int collectionTotal {
		get {
			// Every piece in this collection, owned or not, for showing progress such as 12 of 40.
			return common.Length + uncommon.Length + rare.Length;
		}
	}
	
	// Add everything to the dictionary
	public void AddToDictionary (Dictionary<int, ClothingData> data)
	{
		for (int i=0; i<common.Length; i++) {
			// Dictionary.Add throws on a repeated id, so ids must be unique across all collections
			// added to one dictionary.
			data.Add (common[i].id, common[i]);
		}
		
		for (int i=0; i<uncommon.Length; i++) {
			data.Add (uncommon[i].id, uncommon[i]);
		}
		
		for (int i=0; i<rare.Length; i++) {
			data.Add (rare[i].id, rare[i]);
		}
	}
		
	// Number of unique items in a clothing collection
	protected int UniqueOwned (ClothingData[] c)
	{
		int owned = 0;
		
		for (int i=0; i<c.Length; i++) {
			if (c[i].owned > 0) {
				owned++;
			}
		}
		
		return owned;
	}
	
	// Total number of items in a clothing collection
	protected int TotalOwned (ClothingData[] c)
	{
		int owned = 0;
		
		for (int i=0; i<c.Length; i++) {
			owned += c[i].owned;
		}
		
		return owned;		
	}
}
