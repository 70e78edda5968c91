using UnityEngine;

/// <summary>
/// One segment of a bonus wheel: its rarity, the bonus item it gives (a Treasure prefab, a
/// RandomTreasureSet or a TreasureDistribution, anything that is an IBonusItem) and the data that
/// goes with the treasure when the treasure does not generate its own.
/// </summary>
[System.Serializable]
public class BonusItemData
{
	public BonusRarity rarity;
	public Object item;
	public int data;

	/// <summary>
	/// A prefab stored as its GameObject gives the Treasure on it.
	/// </summary>
	public Treasure GetTreasure()
	{
		IBonusItem bonus = item as IBonusItem;
		GameObject go = item as GameObject;
		if(bonus == null && go != null)
			bonus = go.GetComponent<Treasure>();
		
		return bonus.GetTreasure();
	}
}
