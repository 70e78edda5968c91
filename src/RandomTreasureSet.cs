/*
 * Returns a uniformly random treasure from a fixed list.
 */
using UnityEngine;

public class RandomTreasureSet : ScriptableObject, IBonusItem {
	public Treasure[] treasures;
	
	public Treasure GetTreasure() {
		return treasures[Random.Range(0, treasures.Length)];
	}
}
