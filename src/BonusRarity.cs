/// <summary>
/// How rare a bonus wheel segment is (BonusItemData.rarity, handed to BonusSegment.Init). Stored by
/// value in BonusWheelData assets; no code compares it, so the order follows AttachmentRarity.
/// </summary>
public enum BonusRarity
{
	COMMON,
	UNCOMMON,
	RARE
}
