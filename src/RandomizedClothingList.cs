/*
 * Hands out items from a fixed list, least-given first, and stores one count per item in the prefs
 * store under the asset name plus the item ID. Load must run before GetClothing and OnPurchased.
 */
using UnityEngine;

public class RandomizedClothingList : ScriptableObject {
	public PenguinAttachment[] clothes; // Not null
	protected int[] _collectionCounts; // Null when not loaded
	
	public void Load() {
		_collectionCounts = new int[clothes.Length];
		for(int i = 0; i < clothes.Length; i++) {
			_collectionCounts[i] = ObfuscatedPrefs.GetInt(name + clothes[i].id, 0);
		}
	}
	
	public void Save() {
		if(_collectionCounts == null)
			return;
		
		for(int i = 0; i < clothes.Length; i++) {
			ObfuscatedPrefs.SetInt(name + clothes[i].id, _collectionCounts[i]);
		}
	}
	
	/// <summary>
	/// Picks uniformly among the items tied at the lowest count; e.g. counts [2,1,1,3] give a
	/// minimum of 1 and two candidates. An empty list returns null.
	/// </summary>
	public ClothingData GetClothing() {
		// First find the minimum count of our attachments
		int minCount = int.MaxValue;
		for(int i = 0; i < _collectionCounts.Length; i++) {
			minCount = Mathf.Min(_collectionCounts[i], minCount);
		}
		
		// Then count the number of attachments at the minimum
		int returnableCount = 0;
		for(int i = 0; i < _collectionCounts.Length; i++) {
			if(_collectionCounts[i] <= minCount)
				returnableCount++;
		}
		
		// Now select an attachment
		int skip = Random.Range(0, returnableCount);
		for(int i = 0; i < _collectionCounts.Length; i++) {
			if(_collectionCounts[i] > minCount)
				continue;
				
			if(skip > 0) {
				skip--;
			}
			else {
				return ProgressKeeper.wardrobe[clothes[i].id];
			}
		}
			
		return null;
	}
	
	/// <summary>
	/// Raising a count moves that item out of the tie until the others catch up. An ID not in the
	/// list is ignored.
	/// </summary>
	public void OnPurchased(int id) {
		for(int i = 0; i < clothes.Length; i++) {
			if(clothes[i].id != id)
				continue;
			
			_collectionCounts[i]++;
			return;
		}
	}
}
