/// <summary>
/// Bit flags of the clothing slots, each equal to 1 &lt;&lt; (int)AttachmentType, because Mannequin
/// tests PenguinClothing.exclusionMask (built from these) against that shift of a worn item's type.
/// </summary>
[System.Flags]
public enum AttachmentSlot
{
	HAT = 1 << (int)AttachmentType.HAT,
	TORSO = 1 << (int)AttachmentType.TORSO,
	ACCESSORY = 1 << (int)AttachmentType.ACCESSORY
}
