/// <summary>
/// The slot a piece of clothing is worn in. The numbers are stored and computed with, so the order
/// must stay: ClothingStoreItem saves the type as an int (its default is the slot index 0..2),
/// ClothingStoreManager casts slots 0..2 to the first three values, and Mannequin and
/// AttachmentSlot use 1 &lt;&lt; (int)type as the slot's bit.
/// </summary>
public enum AttachmentType
{
	HAT,
	TORSO,
	ACCESSORY,
	SKIN
}
