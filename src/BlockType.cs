using UnityEngine;

/// <summary>
/// The meshes of one block layer. blocks is indexed by orientation code - 1, the code stored for
/// each cell in the level data (see OrientedBlock for the codes).
/// </summary>
[System.Serializable]
public class BlockType
{
	public Material material;
	public DirectionalBlock[] blocks;
}
