/// <summary>
/// A chest taken out of the level: its id (marked opened on the tower once EndOfLevelChest has
/// shown it), the treasure prefab it holds and that treasure's data. UIChestBank builds one from a
/// TreasureChest, BonusSegment from a bonus wheel item (with an empty id).
/// </summary>
public class BankedChestData
{
	public string id { get; protected set; }
	public Treasure treasure { get; protected set; }
	public int treasureData { get; protected set; }

	public BankedChestData(string id, Treasure treasure, int treasureData)
	{
		this.id = id;
		this.treasure = treasure;
		this.treasureData = treasureData;
	}
}
