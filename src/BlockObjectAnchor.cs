/// <summary>
/// The point of a BlockObject that its position refers to. Level data stores it as a byte
/// (BlockObject.DeserializeData casts it back), so the order must not change: CENTER is the
/// default case, the others follow the case order of BlockObject.GetMatrixForAnchor.
/// </summary>
public enum BlockObjectAnchor
{
	CENTER,
	TOP,
	BOTTOM,
	LEFT,
	RIGHT,
	TOPLEFT,
	TOPRIGHT,
	BOTTOMLEFT,
	BOTTOMRIGHT
}
