using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// J26: the level editor paints a level, test-plays it, and the compile step turns it into a tower
/// file that the game's reader loads back.
/// </summary>
public class EditorTests
{
	const string towerName = "EditorTest";

	[Fact]
	public void PaintedLevelTestPlaysAndCompilesToATowerFileThatLoadedTowerReadsBack()
	{
		TestEngine.Fresh();
		new GameObject("Main Camera").AddComponent<Camera>().orthographic = true;
		GameObject root = new GameObject("level");
		root.SetActive(false);
		LevelEditorAttachment editor = root.AddComponent<LevelEditorAttachment>();
		editor.blockCollection = Resources.Load("Blocks/Arctic", typeof(BlockCollection)) as BlockCollection;
		editor.characterPrefab = SceneParts.Prefab<Character>(LevelReader.prefabsPath + "Character");
		editor.colliderPrefab = SceneParts.Prefab<BlockCollider>(LevelReader.prefabsPath + "BlockCollider");
		editor.startPoints = new byte[] { 2 };
		editor.endPoints = new byte[] { 2 };

		// The designer's strokes: a floor on rows 28-29 (top at y = -13), a foreground block and a
		// water cell; one coin placed in the level.
		editor.ClearGrid();
		for (int x = -60; x <= 60; x++)
		{
			editor.PaintBlock(new Vector3(x, -13.5f, 0f), true, false);
			editor.PaintBlock(new Vector3(x, -14.5f, 0f), true, false);
		}
		editor.PaintForeground(new Vector3(10f, 0.5f, 0f), true);
		editor.PaintWater(new Vector3(-20f, 5.5f, 0f), true);
		Assert.True(editor.blockGrid[28 * editor.gridWidth + 60].block);
		GameObject coinPrefab = Resources.Load("LevelPrefabs/Coin") as GameObject;
		GameObject coin = UnityEngine.Object.Instantiate(coinPrefab) as GameObject;
		coin.transform.parent = root.transform;
		coin.transform.position = new Vector3(-30f, -12f, 0f);

		// Test-play: the editor builds the level and its colliders; a press starts the penguin,
		// which runs on the painted floor and comes back to the start once past the level's end.
		root.SetActive(true);
		EngineHost.Frame();
		Player player = typeof(LevelEditorAttachment).GetField("_player", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor) as Player;
		SceneParts.Press(new Vector3(10f, 10f, 0f), 1);
		EngineHost.Frames(300);
		Assert.True(player.alive);
		Assert.InRange(player.transform.position.x, -20f, 0f);
		Assert.Equal(-13f, player.transform.position.y, 1);
		Assert.False(coin.activeSelf);
		Assert.True(GameScene.RunUntil(delegate { return player.transform.position.x < -55f; }, 10f));

		// Save and compile: the editor's grids and objects (the coin and the colliders the test-play
		// made) go into an EditableLevel, then into a tower of that level twice.
		EditableLevel level = LevelCompiler.ToEditableLevel(editor);
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", LevelReader.towersPath + towerName + ".bytes");
		File.WriteAllBytes(file, LevelCompiler.Compile(towerName, new EditableLevel[] { level, level }));
		try
		{
			GameState.currentWorld = new WorldData("Arctic", new TowerData[0], editor.blockCollection, 1);
			GameState.currentTower = new TowerData(towerName, null, null, null, 0, 0, new string[] { "l0", "l1" }, null, null, null,
				new string[0], new string[0], new string[0], null, null, null, 0);
			LevelReader.LoadBlocks();
			LevelReader.LoadCurrentTower();
		}
		finally
		{
			File.Delete(file);
		}
		LoadedTower tower = LevelReader.currentTower;
		Assert.False(tower.tutorial);
		Assert.Equal(towerName, tower.name);
		Assert.Equal(2, tower.levelCount);
		Assert.Equal(2, tower.prefabs.Length);
		Assert.Equal("Coin", tower.prefabs[0].name);
		Assert.Equal("BlockCollider", tower.prefabs[1].name);
		Assert.Equal(2 * 160 * 50, tower.lightingData.Length);
		// Foreground cells mark bit 2 and water bit 1 of the block field, at the padded cell.
		Assert.Equal(2, GameState.blockInfoField[20 + 70, 10 + 14] & 2);
		Assert.Equal(1, GameState.blockInfoField[20 + 40, 10 + 9] & 1);
		Assert.Equal(2, GameState.blockInfoField[160 + 20 + 70, 10 + 14] & 2);

		LoadedLevel loaded = new LoadedLevel(new Material(Shader.Find("Unlit/Texture")), new Material(Shader.Find("Unlit/Texture")));
		loaded.LoadFromData(tower.levelData[0], Matrix4x4.identity, tower.prefabs, 0);
		Assert.Equal(-13f, loaded.endHeights[0]);
		List<Vector3> coins = new List<Vector3>();
		tower.prefabs[0].recycler.OperateOnActiveObjects(delegate(RecycleableObject o) { coins.Add(o.transform.position); });
		Assert.Equal(new Vector3[] { new Vector3(-30f, -12f, 0f) }, coins.ToArray());
	}

	[Fact]
	public void CompileLevelsRemakesTheShippedTowerFilesFromTheirSources()
	{
		TestEngine.Fresh();
		string folder = Path.Combine(Application.persistentDataPath, "Resources");
		Directory.CreateDirectory(Path.Combine(folder, LevelReader.towersPath));
		LevelCompiler.CompileLevels(folder);
		string[] shipped = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", LevelReader.towersPath), "*.bytes");
		Assert.Equal(9, shipped.Length);
		foreach (string file in shipped)
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(folder, LevelReader.towersPath, Path.GetFileName(file))));
	}
}
