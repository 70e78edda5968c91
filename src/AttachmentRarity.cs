/// <summary>
/// How rare a piece of clothing is. Stored by value in the clothing assets (ClothingData,
/// EditableClothing, PenguinClothing fields), so the order is kept from common to rare as
/// ClothingStoreTier.ChooseRarity falls through COMMON, UNCOMMON and then RARE.
/// </summary>
public enum AttachmentRarity
{
	COMMON,
	UNCOMMON,
	RARE
}
