/*
 * Holds one level's block layers, shadow bits, water, prefab placements, player paths, camera
 * waypoints and treasure ids, and serializes them to a binary stream. AddPrefabs fills a shared
 * name-to-index table that WriteData reads, so it must run first for every prefab written.
 * WriteData colors the grids and writes all four layers expanded to a buffered size with an edge
 * border. It then writes a block of level data prefixed by its length. WriteLighting writes a
 * separate light map, and all sizes switch on the tutorial flag.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

#pragma warning disable 0649
public class EditableLevel : ScriptableObject
{
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] grid;
	
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] backgroundGrid;
	
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] waterGrid;

	[HideInInspector]
	[SerializeField]
	public BlockGridSpace[] shadowGrid;

	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] foregroundGrid;

	/// <summary>
	/// Per-cell shadow bits in the unbuffered grid, row-major by gridWidth; mask 1 applies to the
	/// solid grid and mask 2 to the background grid.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public byte[] castShadows;
	
	[HideInInspector]
	[SerializeField]
	public int version;
	
	[HideInInspector]
	[SerializeField]
	public int iteration;
	
	[SerializeField]
	[HideInInspector]
	public byte waterHeight;
	
	[SerializeField]
	[HideInInspector]
	public byte waterBackgroundHeight;
	
	[HideInInspector]
	[SerializeField]
	public SerializedPrefab[] prefabs;
	
	[SerializeField]
	[HideInInspector]
	public PlayerPathData[] pathData;

	[HideInInspector]
	[SerializeField]
	public SerializedCameraWaypoint[] cameraPoints;

	[HideInInspector]
	[SerializeField]
	public byte[] startPoints = new byte[1];
	
	[SerializeField]
	[HideInInspector]
	public byte[] endPoints = new byte[1];
	
	[HideInInspector]
	[SerializeField]
	public string[] artifactIds;
	
	[HideInInspector]
	[SerializeField]
	public string[] chestIds;
	
	[HideInInspector]
	[SerializeField]
	public string[] doorIds;
	
	[SerializeField]
	[HideInInspector]
	public bool tutorial;

	[SerializeField]
	[HideInInspector]
	public TutorialMessages tutorialMessages;

	[SerializeField]
	[HideInInspector]
	public int[] treasureIds;

	[HideInInspector]
	[SerializeField]
	public int[] treasureDatas;

	public int artifacts { get { return artifactIds.Length; } }
	public int chests { get { return chestIds.Length; } }
	public int doors { get { return doorIds.Length; } }

	/// <summary>
	/// Tutorial levels are 30 by 30 units and others 120 by 30; gridWidth is one cell wider than
	/// the width, while gridHeight equals the height.
	/// </summary>
	public float levelWidth { get { return tutorial ? 30f : 120f; } }
	public float levelHeight { get { return tutorial ? 30f : 30f; } }
	public float levelWidth_Half { get { return tutorial ? 15f : 60f; } }
	public float levelHeight_Half { get { return tutorial ? 15f : 15f; } }
	public int gridWidth { get { return tutorial ? 31 : 121; } }
	public int gridHeight { get { return tutorial ? 30 : 30; } }
	/// <summary>
	/// Buffered sizes add a buffer on both sides: 121 + 2 * 20 = 161 columns and 30 + 2 * 10 = 50
	/// rows.
	/// </summary>
	public int bufferedGridWidth { get { return tutorial ? 71 : 161; } }
	public int bufferedGridHeight { get { return tutorial ? 50 : 50; } }
	public int gridWidthBuffer { get { return 20; } }
	public int gridHeightBuffer { get { return 10; } }
	
	/// <summary>
	/// Registers only prefabs that exist and carry a SaveableObject, the same filter WriteData
	/// applies. As a result, every name it looks up is present.
	/// </summary>
	public void AddPrefabs(Dictionary<string, int> prefabIndices, List<string>prefabNames)
	{
		List<SerializedPrefab> prefabsFiltered = new List<SerializedPrefab>(prefabs.Length);
		foreach (SerializedPrefab pre in prefabs)
		{
			if(pre.prefab == null)
				continue;
			if (pre.prefab.GetComponent<SaveableObject>() == null)
				continue;
			prefabsFiltered.Add(pre);
		}
		
		foreach (SerializedPrefab pre in prefabsFiltered)
		{
			if(pre.prefab == null)				// probably deleted references
				continue;
			
			if (prefabIndices.ContainsKey(pre.prefab.name))
				continue;
			// New names take the next list position, so indices follow first appearance across all
			// calls.
			prefabIndices.Add(pre.prefab.name, prefabNames.Count);
			prefabNames.Add(pre.prefab.name);
		}
	}
	
	public void WriteData(BinaryWriter writer, Dictionary<string, int> prefabDictionary)
	{
		// Colors are assigned first because WriteGrid copies each cell's color; water gets none.
		AssignColors(grid);
		AssignColors(backgroundGrid);
		AssignColors(foregroundGrid);

		// The solid grid's padded copy becomes the foreground's helper grid. Masks 1 and 2 pick
		// the shadow bits for the solid and background layers, and water and foreground get no
		// shadow flags.
		BlockGridSpace[] paddedArray = WriteGrid(grid, writer, castShadows, 1);
		
		WriteGrid(backgroundGrid, writer, castShadows, 2);
		WriteGrid(waterGrid, writer);
		WriteGrid(foregroundGrid, writer, null, 0, paddedArray);

		// write level data
		writer.Write((ushort)0);
		// The zero ushort just written holds the place for the byte length of everything that
		// follows.
		long startLevelDataPos = writer.BaseStream.Position;
		
		// version
		writer.Write((byte)version);
		
		// startpoints
		writer.Write((byte)startPoints.Length);
		for (int i =0; i < startPoints.Length; i++)
		{
			writer.Write(startPoints[i]);
			// Each start point byte is followed by its own path points.
			WriteStartPointPath(writer, i);
		}
		
		// endpoints
		writer.Write((byte)endPoints.Length);
		foreach(byte b in endPoints)
		{
			writer.Write(b);
		}
		
		// write camera data (here for now)
		if (cameraPoints != null && cameraPoints.Length > 0)
		{
			// Each waypoint writes its x and a default-size flag, and its size only when the
			// default is not used.
			writer.Write((byte)cameraPoints.Length);
			
			foreach (SerializedCameraWaypoint p in cameraPoints)
			{
				writer.Write(p.position.x);
				writer.Write(p.useDefaultSize);
				if (!p.useDefaultSize)
					writer.Write(p.size);
			}
		}
		else
		{
			// Without waypoints, a single default-size waypoint at x = 0 is written, so the count
			// is never zero.
			writer.Write((byte)1);
			writer.Write((float) 0);
			writer.Write(true);
		}
		
		// heights
		writer.Write(waterHeight);
		// The background water height is never below the main one: heights 5 and 3 write 5 and 5.
		writer.Write((byte)Mathf.Max(waterHeight, waterBackgroundHeight));
		
		// write objects
		List<SerializedPrefab> prefabsFiltered = new List<SerializedPrefab>(prefabs.Length);
		// Same filter as AddPrefabs, so the count written matches the entries that follow.
		foreach (SerializedPrefab pre in prefabs)
		{
			if(pre.prefab == null)
				continue;
			if (pre.prefab.GetComponent<SaveableObject>() == null)
				continue;
			prefabsFiltered.Add(pre);
		}
		
		writer.Write((ushort)prefabsFiltered.Count);
		foreach (SerializedPrefab pre in prefabsFiltered)
		{
			if(pre.prefab == null)					// probably deleted references
				continue;
			
			ushort index = (ushort)prefabDictionary[pre.prefab.name];
			writer.Write(index);
			writer.Write(pre.data);
		}
		
		// calculate object data length full length
		ushort levelDataLength = (ushort)(writer.BaseStream.Position - startLevelDataPos);
		// With 40 bytes of data, this moves back 42 to the placeholder and, after writing 2 bytes,
		// forward 40 to the end.
		writer.Seek(-(levelDataLength + 2), SeekOrigin.Current);
		
		// write full length
		writer.Write(levelDataLength);
		writer.Seek(levelDataLength, SeekOrigin.Current);
	}
	
	/// <summary>
	/// Writes one light byte per cell of a grid one column narrower than the buffered grid, stored
	/// column by column.
	/// </summary>
	public void WriteLighting(BinaryWriter writer)
	{
		if (backgroundGrid == null || backgroundGrid.Length == 0)
		{
			// Without a background every cell gets 127: 160 * 50 = 8000 bytes for a normal level,
			// the same count as the computed map.
			int area = (bufferedGridWidth - 1) * bufferedGridHeight;
			for (int i = 0; i < area; i++)
			{
				writer.Write((byte)127);
			}
			return;
		}
		
		float[] inputMap = new float[backgroundGrid.Length];
		
		for (int i = 0; i < inputMap.Length; i++)
		{
			// Solid cells count 1 and foreground-only cells 0.5. The loop length comes from the
			// background grid, and the solid grid is read at the same indices.
			inputMap[i] = (grid[i].orientation == 0) ?
				0f : 1f;
			
			if (foregroundGrid != null && foregroundGrid.Length > 0 && foregroundGrid[i].orientation != 0)
				inputMap[i] = Mathf.Max(inputMap[i], 0.5f);
		}
		
		byte[] colorMap = LevelEditorAttachment.GetColorMap(backgroundGrid, inputMap, gridWidth, gridHeight);
				
		int xBuffer = gridWidthBuffer;
		int yBuffer = gridHeightBuffer;
		
		int blockWidth = bufferedGridWidth - 1;
		int blockHeight = bufferedGridHeight;
		
		byte[] paddedArray = new byte[blockWidth * blockHeight];
		
		for (int i = 0; i < blockWidth; i++)
		{
			// Clamping repeats edge columns into the border: with buffer 20 and width 121, i = 5
			// reads column 0 and i = 150 reads column 120.
			int read_i = Mathf.Clamp(i, xBuffer, xBuffer + (gridWidth - 1)) - xBuffer;
			
			for (int j = 0; j < blockHeight; j++)
			{
				int read_j = Mathf.Clamp(j, yBuffer, yBuffer + (gridHeight - 1)) - yBuffer;
				
				// Both indices are column-major with rows stored in reverse order of j; e.g. i =
				// 20, j = 10 writes padIndex 1039 from ogIndex 29.
				int padIndex = blockHeight - j -1 + i * blockHeight;
				int ogIndex = gridHeight - read_j - 1 + read_i * gridHeight;
				paddedArray[padIndex] = colorMap[ogIndex];
			}
		}
		
		writer.Write(paddedArray);
	}
	
	/// <summary>
	/// Loads the treasure table, takes the artifact count from artifactIds, and counts key, coin
	/// and clothing treasures among treasureIds. Ids missing from the table are logged and skipped,
	/// and other types are not counted.
	/// </summary>
	public void TreasureChestData(out int artifactCount, out int keys, out int coins, out int clothes)
	{
		TreasureChest.LoadTreasures();
		
		artifactCount = artifacts;
		keys = 0;
		coins = 0;
		clothes = 0;
		
		for (int i = 0; i < treasureIds.Length; i++)
		{
			int id = treasureIds[i];
			if (!TreasureChest.treasures.ContainsKey(id))
			{
				Debug.Log(id);
				continue;
			}
			
			Treasure treasure = TreasureChest.treasures[id];
			switch (treasure.type)
			{
				case TreasureType.KEYS: keys ++; break;
				case TreasureType.COINS: coins ++; break;
				case TreasureType.CLOTHING : case TreasureType.CLOTHING_COLLECTION: clothes ++; break;
			}
		}
	}
	
	/// <summary>
	/// Writes a block count, then a shadow count if any block exists. Each non-empty padded cell
	/// follows as x, y, orientation, color and, when shadows apply, a flag. Returns the padded grid
	/// for use as a helper.
	/// </summary>
	protected BlockGridSpace[] WriteGrid(BlockGridSpace[] grid, BinaryWriter writer, byte[] shadows = null, int mask = 0, BlockGridSpace[] helperGrid = null)
	{
		if (grid == null || grid.Length == 0)
		{
			// An empty layer writes only a zero count and returns null.
			writer.Write((ushort)0);
			return null;
		}
		
		// add sizes of padding for ease
		int xBuffer = gridWidthBuffer;
		int yBuffer = gridHeightBuffer;
		
		int blockWidth = bufferedGridWidth;
		int blockHeight = bufferedGridHeight;
		
		BlockGridSpace[] padded = PadGrid(grid);
		
		if (grid == waterGrid)
		{
			// Water is colored against the padded solid grid; layers are matched by array
			// reference, so only this level's own waterGrid takes this path.
			BlockGridSpace[] paddedForeground = PadGrid(this.grid);
			
			LevelEditorAttachment.AssignWaterColors(padded, paddedForeground, bufferedGridWidth);
		}
		else
		{
			for (int i = 0; i < padded.Length; i++)
			{
				// Orientation is set before empty cells are filtered out, so it decides which
				// blocks get written.
				LevelEditorAttachment.SetGridOrientation(padded, i, blockWidth, blockHeight, helperGrid);
			}
		}
		
		// adding padding for ease #2
		byte[] paddedShadows = null;
		if (shadows != null && shadows.Length > 0)
		{
			paddedShadows = new byte[blockWidth * blockHeight];
			
			for (int i = 0; i < blockWidth; i++)
			{
				int read_i = Mathf.Clamp(i, xBuffer, xBuffer + (gridWidth - 1)) - xBuffer;
				
				for (int j = 0; j < blockHeight; j++)
				{
					int read_j = Mathf.Clamp(j, yBuffer, yBuffer + (gridHeight - 1)) - yBuffer;
					// Rows outside the grid get no shadow, while border columns repeat the edge
					// column; e.g. j = 5 clamps to row 0, but 0 != -5, so 0 is written.
					if (read_j != j - yBuffer)
					{
						paddedShadows[i + j * blockWidth] = 0;
						continue;
					}
					
					paddedShadows[i + j * blockWidth] = shadows[read_i + read_j * gridWidth];
				}
			}
		}
		
		List<BlockGridSpace> blocksFiltered = new List<BlockGridSpace>();
		foreach (BlockGridSpace pre in padded)
		{
			if (pre.orientation == 0)
				continue;
			blocksFiltered.Add(pre);
		}
		
		ushort shadowCount = 0;
		if (paddedShadows != null)
		{
			for (int i = 0; i < paddedShadows.Length; i++)
			{
				if ((paddedShadows[i] & mask) == mask)
					shadowCount ++;
			}
		}

		// writing block data	
		writer.Write((ushort)blocksFiltered.Count);
		// The shadow count is written only when blocks exist, and per-block flags only when that
		// count is non-zero.
		if (blocksFiltered.Count > 0)
			writer.Write(shadowCount);
		foreach (BlockGridSpace pre in blocksFiltered)
		{
			writer.Write(pre.x);
			writer.Write(pre.y);
			writer.Write(pre.orientation);
			writer.Write(pre.color);
			if (shadowCount > 0)
			{
				// Uses the same row-major layout as PadGrid, whose x and y are the cell's buffered
				// column and row.
				bool shadow = (paddedShadows[pre.y * blockWidth + pre.x] & mask) == mask;
				writer.Write(shadow);
			}
		}
		
		return padded;
	}
	
	/// <summary>
	/// Gathers the points of every path enabled for this start point, keeps only their shifted x,
	/// sorts them, and writes a byte count followed by action and x for each.
	/// </summary>
	protected void WriteStartPointPath(BinaryWriter writer, int index)
	{
		List<PlayerPathPoint> pathPointsUnfiltered = new List<PlayerPathPoint>();
		
		foreach (PlayerPathData path in pathData)
		{
			if (path.startPoints == null)
				continue;
			if (path.startPoints.Length <= index)
				continue;
			if (!path.startPoints[index])
				continue;
			
			// An identity rotation and unit scale make this a pure translation, so x becomes point
			// x plus path x.
			Matrix4x4 transform = Matrix4x4.TRS(path.position, Quaternion.identity, Vector3.one);
			
			// The flag starts false for each path, so it never carries across paths.
			bool hasBombFall = false;
			foreach (PathPoint point in path.points)
			{
				switch (point.action)
				{
					case PointAction.JUMP : case PointAction.BOUNCE :
					{
						PlayerPathPoint ppp;
						ppp.action = 0;
						ppp.position = transform.MultiplyPoint(point.position).x;
	
						pathPointsUnfiltered.Add(ppp);
						hasBombFall = false;
					} break;
					case PointAction.ROLL: case PointAction.CANCEL:
					{
						PlayerPathPoint ppp;
						ppp.action = 1;
						ppp.position = transform.MultiplyPoint(point.position).x;
	
						pathPointsUnfiltered.Add(ppp);
						// After a ROLL or CANCEL, the next point of another action is written as
						// action 2; e.g. ROLL at x 3 and then another point at x 5 gives (1, 3),
						// (2, 5).
						hasBombFall = true;
					}
					break;
					default :
					{
						if (hasBombFall)
						{
							PlayerPathPoint ppp;
							ppp.action = 2;
							ppp.position = transform.MultiplyPoint(point.position).x;
							
							pathPointsUnfiltered.Add(ppp);
						}
						// Clearing here keeps only the first such point; later ones are dropped.
						hasBombFall = false;
						break;
					}
				}
			}
		}
		
		pathPointsUnfiltered.Sort();
		
		writer.Write((byte)pathPointsUnfiltered.Count);
		foreach (PlayerPathPoint pre in pathPointsUnfiltered)
		{
			writer.Write(pre.action);
			writer.Write(pre.position);
		}
	}
	
	/// <summary>
	/// Builds an input map per layer for LevelEditorAttachment.AssignColors. The solid grid gets 1
	/// where the foreground is occupied. The background gets 1 where the solid grid has a block,
	/// and at least 0.5 under the foreground. The foreground gets a zero map with the solid grid as
	/// its companion. Layers are told apart by array reference.
	/// </summary>
	protected void AssignColors(BlockGridSpace[] g)
	{
		if (g == null || g.Length == 0)
			return;
		
		if (g == waterGrid)		//no colors for water!
			return;
		
		float[] inputMap = new float[g.Length];
		
		BlockGridSpace[] foreground = null;
		if (g == grid && foregroundGrid != null && foregroundGrid.Length > 0)
		{
			for (int i = 0; i < inputMap.Length; i++)
			{
				inputMap[i] = (foregroundGrid[i].orientation == 0) ?
					0f : 1f;
			}
			
			foreground = foregroundGrid;
		}
		
		if (g == backgroundGrid && grid != null && grid.Length > 0)
		{
			for (int i = 0; i < inputMap.Length; i++)
			{
				inputMap[i] = (grid[i].block) ?
					1f : 0f;
				
				if (foregroundGrid != null && foregroundGrid.Length > 0 && foregroundGrid[i].orientation != 0)
					inputMap[i] = Mathf.Max(inputMap[i], 0.5f);
			}
		}
		
		if (g == foregroundGrid)
		{
			foreground = grid;
		}
		
		// The first flag is false only for the solid grid and the second only for the background,
		// which also uses 0.4 instead of 1.
		LevelEditorAttachment.AssignColors(g, inputMap, gridWidth, gridHeight, foreground, g != grid, g != backgroundGrid, (g == backgroundGrid) ? 0.4f : 1f);
	}
	
	/// <summary>
	/// Copies a layer into a row-major bufferedGridWidth by bufferedGridHeight array, repeating
	/// edge cells into the border on every side.
	/// </summary>
	protected BlockGridSpace[] PadGrid(BlockGridSpace[] grid)
	{
		if (grid == null || grid.Length == 0)
			return null;
		
		int xBuffer = gridWidthBuffer;
		int yBuffer = gridHeightBuffer;
		
		int blockWidth = bufferedGridWidth;
		int blockHeight = bufferedGridHeight;
		
		BlockGridSpace[] paddedArray = new BlockGridSpace[blockWidth * blockHeight];
		
		for (int i = 0; i < blockWidth; i++)
		{
			int read_i = Mathf.Clamp(i, xBuffer, xBuffer + (gridWidth - 1)) - xBuffer;
			
			for (int j = 0; j < blockHeight; j++)
			{
				int read_j = Mathf.Clamp(j, yBuffer, yBuffer + (gridHeight - 1)) - yBuffer;
				
				// Coordinates up to 160 and 49 fit in a byte. Only orientation and color come from
				// the clamped source; e.g. i = 160 reads column 120.
				BlockGridSpace n = new BlockGridSpace((byte)i, (byte)j);
				n.orientation = grid[read_i + read_j * gridWidth].orientation;
				n.color = grid[read_i + read_j * gridWidth].color;
				paddedArray[i + j * blockWidth] = n;
			}
		}
		
		return paddedArray;
	}
}
