using UnityEngine;

public class LevelReader 
{
	public const string resourcesPath = "/Resources/";
	public const string towersPath = "LevelData/";
	public const string fullTowersPath = resourcesPath + towersPath;
	public const string prefabsPath = "LevelPrefabs/";
	public const string backgroundPrefabsPath = "BackgroundPrefabs/";
	public const string blocksPath = "Blocks/";

	/// <summary>
	/// Helper for sorted levels to set the camera data
	/// </summary>
	public static int currentLoadingIndex;
	/// <summary>
	/// Represents the tower that is currently loaded
	/// </summary>
	public static LoadedTower currentTower { get; protected set; }
	/// <summary>
	/// Collection of blocks that is used in the current world.
	/// Note: this value is not updated until after LevelReader.LoadBlocks() is called
	/// </summary>
	public static BlockCollection currentBlocks { get; protected set; }

	/// <summary>
	/// Load the blocks configured in the current new world. 
	/// Note: this should be called after GameState.currentWorld is changed to a new world.
	/// </summary>
	public static void LoadBlocks()
	{
		// Returns null when no BlockCollection exists at that path.
		currentBlocks = Resources.Load(blocksPath + GameState.currentWorld.blockCollectionName, typeof(BlockCollection)) as BlockCollection;
	}

	/// <summary>
	/// Load a new tower and set it as the current tower. This will override the previous current tower.
	/// </summary>
	public static void LoadCurrentTower()
	{
		// Must be called before a LoadedLevel is built, because its constructor reads
		// currentTower.
		currentTower = new LoadedTower();
	}

	/// <summary>
	/// Exit the current tower
	/// </summary>
	public static void ExitTower()
	{
		currentTower.Exit();
		currentTower = null;
		currentBlocks = null;
	}

	public static void ExitBonus()
	{

	}

	/// <summary>
	/// Restarts the current tower. This frees all pooled in-world objects like blocks and enemies.
	/// </summary>
	public static void RestartTower()
	{
		LoadedTower temp = currentTower;

		// Null prefab slots are allowed and skipped. Every pooled object is freed, whether it is
		// active or not.
		for (int i = 0; i < temp.prefabs.Length; i ++)
			if (temp.prefabs[i] != null)
				temp.prefabs[i].recycler.FreeAll();
	}
}
