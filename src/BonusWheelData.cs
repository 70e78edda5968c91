using UnityEngine;

/// <summary>
/// The bonus wheel a tower's bonus round spins: one BonusItemData per segment, each given to a
/// BonusSegment through Init(rarity, item). Towers share wheels; a tower's own place on them is
/// TowerData.bonusWheelIndex, which TreasureDistribution reads.
/// </summary>
public class BonusWheelData : ScriptableObject
{
	public BonusItemData[] segments;
}
