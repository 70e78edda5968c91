/// <summary>
/// Picks the shape code of a grid cell from its neighbours. The code is what BlockGridSpace.orientation
/// and the level data store; BlockType.blocks[code - 1] holds the meshes of that shape.
/// Codes: 0 empty; 1 the unshaped seed that painting leaves; 9 the triangle piece that
/// LevelEditorAttachment sets itself; blocks 10 + edge mask (neighbour above 1, right 2, below 4,
/// left 8), so 10..25, and for a block closed on all four sides a missing diagonal neighbour
/// gives an inner corner: up-left 26, up-right 27, down-right 28, down-left 29; triangles 33..36
/// by their solid corner: bottom-right 33, bottom-left 34, top-right 35, top-left 36 (this is the
/// order RampCollider's quarter turns and LevelEditorAttachment.CreateRamp read; 33/36 and 34/35
/// are the two halves of one cell, as AssignWaterColors swaps them).
/// </summary>
public static class OrientedBlock
{
	public const int blockBase = 10;
	public const int innerCornerBase = 26;
	public const int triangleBase = 33;

	/// <summary>
	/// offset is the 5x5 neighbourhood centred on the cell, [x + 2, y + 2] with y growing
	/// downwards, true where a neighbour is occupied. Only the 3x3 ring around the cell decides
	/// the shape.
	/// </summary>
	public static int TranslateStateToOrientationSpecial(bool[,] offset, bool triangle)
	{
		bool up = offset[2, 1];
		bool right = offset[3, 2];
		bool down = offset[2, 3];
		bool left = offset[1, 2];

		if (triangle)
		{
			// A floor ramp unless only the ceiling side is solid.
			bool bottom = down || !up;
			bool rightSide;
			if (right != left)
				rightSide = right;
			else if (bottom)
				rightSide = offset[3, 3] && !offset[1, 3];
			else
				rightSide = offset[3, 1] && !offset[1, 1];

			if (bottom)
				return rightSide ? triangleBase : triangleBase + 1;
			return rightSide ? triangleBase + 2 : triangleBase + 3;
		}

		int mask = (up ? 1 : 0) | (right ? 2 : 0) | (down ? 4 : 0) | (left ? 8 : 0);
		if (mask == 15)
		{
			if (!offset[1, 1])
				return innerCornerBase;
			if (!offset[3, 1])
				return innerCornerBase + 1;
			if (!offset[3, 3])
				return innerCornerBase + 2;
			if (!offset[1, 3])
				return innerCornerBase + 3;
		}

		return blockBase + mask;
	}
}
