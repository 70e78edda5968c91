/// <summary>
/// The side a BlockObject faces. Level data stores it as a byte (BlockObject.DeserializeData), so
/// the order must not change: UPLEFT is the default given to old data (BlockObject, BouncePad),
/// and SpikeObstacle pairs the values by side, which gives bit 0 = right and bit 1 = down.
/// </summary>
public enum BlockObjectOrientation
{
	UPLEFT,
	UPRIGHT,
	DOWNLEFT,
	DOWNRIGHT
}
