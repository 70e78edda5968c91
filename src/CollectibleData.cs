/*
 * Holds trophy rarity brackets in an asset loaded from Resources; a bracket picks one trophy from
 * a single random draw weighted by drop rates.
 */
using UnityEngine;

[System.Serializable]
public class RarityBracket
{
	public Trophy[] trophies;
	
	public Trophy PickRandom () {
		// With rates 0.3 and 0.7 and r = 0.5, the first fails, r drops to 0.2, and the second is
		// returned.
		float r = Random.Range(0f, 1f);
		for(int x = 0; x < trophies.Length; x++){
			if(r<trophies[x].dropRate){
				return trophies[x];
			}
			else{
				r -= trophies[x].dropRate;
			}
		}
		//shouldn't happen unless drop rates are poorly set
		return null;
	}
}

[System.Serializable]
public class Trophy
{
	public int index;
	public float dropRate;
}

public class CollectibleData : ScriptableObject {
	
	public const string dataPath = "CollectibleData/Collectibles";
	
	public RarityBracket[] rarities;
	
	public static CollectibleData Load ()
	{
		return Resources.Load(dataPath) as CollectibleData;
	}
}
