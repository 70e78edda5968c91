using UnityEngine;

/// <summary>
/// The block art of one world, loaded from Resources/Blocks/&lt;WorldData.blockCollectionName&gt;:
/// one BlockType per block layer, the drop shadow they cast and the background textures.
/// </summary>
public class BlockCollection : ScriptableObject
{
	public BlockType midground;
	public BlockType background;
	public BlockType water;
	public BlockType foreground;

	public Shadow dropShadow;

	public Texture2D backgroundTexture;
	public Texture2D backgroundParallax;
}
