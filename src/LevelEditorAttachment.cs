/*
 * Holds one level as four row-major cell grids (midground blocks, background, water and
 * foreground), edits them through paint, fill and selection calls, and turns them into meshes,
 * vertex colors, shadows and colliders. An edit writes a cell's orientation, then
 * SetGridOrientation reshapes the occupied cells around it. AssignColors and AssignWaterColors
 * bake per-cell color bytes, which GenerateGridMesh reads when it combines block meshes. In play,
 * Awake creates the player and camera follow, records layer bits in the shared
 * GameState.blockInfoField while building each layer mesh, builds the water mesh and colliders
 * from a flood fill out of the start points, and places the player. Start builds the lighting
 * texture, LateUpdate resets the player, and OnDrawGizmos draws the level in the editor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelEditorAttachment : MonoBehaviour
{
	/// <summary>
	/// View-mask bits tested in OnDrawGizmos to choose which grids are drawn; each is a separate
	/// bit so they combine with OR, e.g. 1 | 8 = 9 shows the midground and foreground grids.
	/// </summary>
	public const int NORMAL_VIEWMASK = 1;
	public const int BACKGROUND_VIEWMASK = 2;
	public const int WATER_VIEWMASK = 4;
	public const int FOREGROUND_VIEWMASK = 8;

	/// <summary>
	/// Tempo for the beat lines in OnDrawGizmos: at 120 beats a minute and 10 units a second, one
	/// beat spans 5 units.
	/// </summary>
	protected const int bpm = 120;

	public string levelName = "level";

	public int iteration;

	public Color backgroundColor;
	public Material waterMaterial;
	public BlockCollection blockCollection;
	public Mesh castShadowMesh;
	public Material castShadowMaterial;
	
	public BlockCollider colliderPrefab;
	public RampCollider rampColliderPrefab;
	public WaterCollider waterColliderPrefab;
	public Platform platformPrefab;

	public Character characterPrefab;
	public TutorialMessages tutorialMessages;
    public bool tutorial;

	/// <summary>
	/// Start rows counted in cells up from the level bottom: SetPlayerToStart puts the player at
	/// world y = value - levelHeight_Half, and SamplePath floods from grid row gridHeight - value -
	/// 1 in column 0, so 0 means the bottom row (row 29).
	/// </summary>
	public byte[] startPoints = new byte[1];
	public byte[] endPoints = new byte[1];

	/// <summary>
	/// Each layer grid is a flat array of gridSize cells, index = x + y * gridWidth with y = 0 the
	/// top row. Orientation 0 marks an empty cell; painting writes 1 for a block or 33 for a
	/// triangle before SetGridOrientation reshapes it.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] blockGrid;
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] backgroundGrid;
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] waterGrid;
	[SerializeField]
	[HideInInspector]
	public BlockGridSpace[] foregroundGrid;

	/// <summary>
	/// Dark and light ends of the vertex-color ramp CreateBlocks applies to each layer; a cell's
	/// color byte picks the point between them.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public Color blockGridLight;
	[SerializeField]
	[HideInInspector]
	public Color blockGridShadow;

	[SerializeField]
	[HideInInspector]
	public Color backgroundGridLight;
	[SerializeField]
	[HideInInspector]
	public Color backgroundGridShadow;

	[SerializeField]
	[HideInInspector]
	public Color foregroundGridLight;
	[SerializeField]
	[HideInInspector]
	public Color foregroundGridShadow;

	[SerializeField]
	[HideInInspector]
	public Color dynamicLight;
	[SerializeField]
	[HideInInspector]
	public Color dynamicShadow;

	[SerializeField]
	[HideInInspector]
	public HeatmapSet deathSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapSet positionSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapSet jumpSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapSet duckSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapSet cancelSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapGrid dropSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapGrid pickupSet;
	[SerializeField]
	[HideInInspector]
	public HeatmapGrid lostSet;

	/// <summary>
	/// Index into startPoints; SetPlayerToStart clamps it into range before use.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public int testHeightIndex;

	[SerializeField]
	[HideInInspector]
	public int viewMask;
	[SerializeField]
	[HideInInspector]
	public HeatmapType heatmapDisplay;

	[SerializeField]
	[HideInInspector]
	public int heatmapLife;

	/// <summary>
	/// Backing value for scrubPosition, also drawn as the green scrub marker in OnDrawGizmos.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	protected float _scrubPosition = 0f;
	public float scrubPosition { 
		get { return _scrubPosition; } 
		set { 
			// Clamped to the level's horizontal span. In edit mode it also sets GameState.time at
			// 10 units per second from the left edge: in the 120-wide level, -60 gives 0 and 60
			// gives 12.
			_scrubPosition = Mathf.Clamp(value, -levelWidth_Half, levelWidth_Half);
			if(!Application.isPlaying)
			{
				GameState.time = (_scrubPosition + levelWidth_Half) / 10f;
			}
		}
	}
	
	[SerializeField]
	[HideInInspector]
	protected byte _waterHeight;
	/// <summary>
	/// Rows of water up from the level bottom, clamped to 0..levelHeight; the water mesh surface
	/// sits at world y = value - levelHeight_Half.
	/// </summary>
	public byte waterHeight {
		get { return _waterHeight; }
		set { _waterHeight = (byte)Mathf.Clamp(value, 0, levelHeight); }
	}

	[HideInInspector]
	[SerializeField]
	protected byte _waterBackgroundHeight;
	public byte waterBackgroundHeight {
		get { return _waterBackgroundHeight; }
		// The lower bound is the current _waterHeight, so when assigned this line is never below
		// the water surface; only OnDrawGizmos draws it.
		set { _waterBackgroundHeight = (byte)Mathf.Clamp(value, _waterHeight, levelHeight); }
	}

	[SerializeField]
	[HideInInspector]
	public string[] errorList;

	/// <summary>
	/// Sizes in world units and cells. The grid has one more column than the width because cell
	/// centers run from -levelWidth_Half to +levelWidth_Half inclusive (121 columns for width 120).
	/// The buffered sizes add gridWidthBuffer on both sides and gridHeightBuffer above and below:
	/// 121 + 40 = 161 and 30 + 20 = 50.
	/// </summary>
	public float levelWidth {
		get { return tutorial ? 30f : 120f; }
	}

	public float levelHeight {
		get { return tutorial ? 30f : 30f; }
	}

	public float levelWidth_Half {
		get { return tutorial ? 15f : 60f; }
	}
	
	public float levelHeight_Half {
		get { return tutorial ? 15f : 15f; }
	}
	
	public int gridWidth {
		get { return tutorial ? 31 : 121; }
	}

	public int gridHeight {
		get { return tutorial ? 30 : 30; }
	}
	
	public int bufferedGridWidth { 
		get { return tutorial ? 71 : 161; }
	}

	public int bufferedGridHeight {
		get { return tutorial ? 50 : 50; }
	}
	
	public int gridWidthBuffer {
		get { return 20; }
	}

	public int gridHeightBuffer {
		get { return 10; }
	}

	/// <summary>
	/// Cells per layer grid: 121 × 30 = 3630, or 31 × 30 = 930 in tutorial mode. Paint and fill
	/// calls rebuild a grid whose length differs, so toggling tutorial empties that grid.
	/// </summary>
	public int gridSize {
		get { return gridWidth * gridHeight; }
	}

	/// <summary>
	/// Selection rectangle in grid cells, inclusive at both corners; set by SetSelection and moved
	/// by ShiftSelection.
	/// </summary>
	protected bool _selectionActive = false;
	protected Point _selectionStart;
	protected Point _selectionEnd;

	protected Player _player;
	protected CameraFollowOrtho _follow;
	protected Mesh m;
	protected CombineInstance[] instances;

	/// <summary>
	/// Built in Start and updated in every LateUpdate with the main camera.
	/// </summary>
	protected LightingTexture _lighting;

	/// <summary>
	/// Reshapes every occupied cell within two steps of index, since each block's shape comes from
	/// its own 5×5 neighbourhood and one changed cell alters all of them. w and h are the grid's
	/// column and row counts; occupied cells of helperGrid also count as neighbours.
	/// </summary>
	public static void SetGridOrientation(BlockGridSpace[] grid, int index, int w, int h, BlockGridSpace[] helperGrid = null)
	{	
		// The centre, its 8 surrounding cells and the 16 cells of the outer ring: 25 indices
		// covering the 5×5 block around index.
		int[] sample = new int[]{
			index,
			index - w - 1, index - w, index - w + 1, index - 1, index + 1, index + w - 1, index + w, index + w + 1,
			index - w*2 - 2, index - w*2 - 1, index - w*2, index - w*2 + 1, index - w*2 + 2,
			index - w - 2, index - w + 2, index - 2, index + 2, index + w - 2, index + w + 2,  
			index + w*2 - 2, index + w*2 - 1, index + w*2, index + w*2 + 1, index + w*2 + 2	};

		// Every entry is written on each pass of the loop below, so it needs no reset between
		// sampled cells.
		bool[,] offset = new bool[5,5];


		for(int i=0; i<sample.Length; i++)
		{
			// Indices off the array are skipped, and empty cells keep their orientation.
			if(sample[i] < 0 || sample[i] >= grid.Length) continue;
			if(!grid[sample[i]].occupied) continue;
			int yy = sample[i] / w;
			int xx = sample[i] - yy * w;
			
			for(int x=-2; x<3; x++)
			{
				
				for(int y=-2; y<3; y++)
				{
					int posX = xx + x;
					int posY = yy + y;
					int posIndex = sample[i] + x + (y * w);
					
					// Set before the bounds checks, so a position off the grid, including a column
					// that would wrap into another row, counts as solid and edge blocks are shaped
					// as if the wall continued.
					offset[x+2,y+2] = true;
					if(posIndex >= grid.Length || posIndex < 0) continue;
					if(posX >= 0 && posX < w && posY >= 0 && posY < h)
					///Two triangles in the same square don't count as neighbours.
					{
						bool bo1 = grid[posIndex].occupied && !(grid[sample[i]].triangle && grid[posIndex].triangle);
						bool bo2 = helperGrid == null ? false : helperGrid[posIndex].occupied && !(grid[sample[i]].triangle && helperGrid[posIndex].triangle);
						offset[x+2,y+2] = bo1 || bo2;
					}
				}
			}

			// The 5×5 occupancy and the triangle flag become the shape number stored in the cell.
			grid[sample[i]].orientation = (byte)OrientedBlock.TranslateStateToOrientationSpecial(offset, grid[sample[i]].triangle);

			///This is the "special" case for triangles (don't ask)
			if(helperGrid != null && helperGrid[sample[i]].occupied)
			{
				grid[sample[i]].orientation = 9;
				///Explanation:
				/*
				When we have a triangle in the same cell as a block in the foreground/background, we want to create a puzzle piece shape on the triangle,

				so each triangle has four possible shapes (diagonally inverted)

				001
				001
				011

				01
				11
				10

				110
				110
				100

				10
				11
				01

				Since these shapes are symmetrical to some degree, though, we can borrow on a rule found in GetBackgroundOrientation, which dictates that
				foreground + background means a corner wall.

				(For the sake of argument, triangles are treated like blocks. they're just raised slightly higher than the blocks in the
				planes behind it.)
				
				The top two triangles ^ can be given a standardized corner shape, which is then turned into a puzzle piece.
				The lower two like V can just be flipped upside down.
				*/
				///"But wait," I hear you say, "that doesn't make sense." Well, you see, even if the two inverted triangles have a wall on their left and right,
				///the blocks on the boundaries would be lit as though they have something on the other side of them shadowing the walls between squares.
				///Since this wouldn't work (see: 
				///1000
				///0110
				///the blocks on the right side (1) have the other 1 casting a shadow on it, because the blocks behind the other are lit marginally 
				///brighter), we treat these specifically triangles specifically and get the nice looking gradient instead.

				///"Alright," I say know, "that's a neat trick, but have I overlooked some nuance that would overturn this hypothesis?" Well....
				/*
				
				001
				001
				011

				022
				001
				111

				001
				011
				011

				022
				011
				001

				*/
				///...Yes. It looks like whenever you draw a block next to a triangle, you get a strange result.
				/*
				0001
				0011
				0000
				Whereas
				0011
				0111
				0000
				is normal.
				*/
				///So this introduces a new shape (9, short for "SPECIALISTOID TRIANGLUOIOID").
				///This special case is needed for a block drawn to the left of a containerized triangle.
				/*
				For future reference:
				0001
				0011
				0000
				*/
			}
		}
	}

	/// <summary>
	/// Play-time setup, in an order the calls need: GameState.blockInfoField must exist before
	/// CreateBlocks, because GenerateGridMesh ORs layer bits into it, and the player and camera
	/// follow must exist before SetPlayerToStart moves and snaps them.
	/// </summary>
	private void Awake()
	{
		GoKitLite.init();
		CollectibleAnimator.Init();

		PlayerInput.controlScheme = ControlScheme.SWIPE;
		
		gameObject.AddComponent<PlayerInput>();
		// The player comes from the prefab at Resources path LevelPrefabs/Player.
		_player = (UnityEngine.Object.Instantiate(Resources.Load("LevelPrefabs/Player")) as GameObject).GetComponent<Player>();
		
		_follow = Camera.main.gameObject.AddComponent<CameraFollowOrtho>();
		_follow.Init(_player.transform, levelHeight);
		_follow.cameraPoints = RealtimeCameraPoints();
		
		// Sized with the buffers so GenerateGridMesh can write at gridWidthBuffer + x,
		// gridHeightBuffer + y.
		GameState.blockInfoField = new byte[bufferedGridWidth, bufferedGridHeight];
		// Passes the water surface in world units, the same y CreateWater places its mesh at.
		GameState.SetLevelData(0f, _waterHeight - levelHeight_Half, tutorial);
		
		// One mesh per layer at its own depth and render layer. Midground and background pass mask
		// -1, so blockInfoField records only water (bit 1) and foreground (bit 2) cells.
		CreateBlocks(blockGrid, blockCollection.midground, -2f, 0, blockGridShadow, blockGridLight, -1);
		CreateBlocks(backgroundGrid, blockCollection.background, 1f, 30, backgroundGridShadow, backgroundGridLight);
		CreateBlocks(waterGrid, blockCollection.water, 0f, 4, new Color(0,0,0,0), Color.white, 1);
		CreateBlocks(foregroundGrid, blockCollection.foreground, -2.5f, 30, foregroundGridShadow, foregroundGridLight, 2);
		CreateWater();
		CreateColliders();
		
		SetPlayerToStart(true);
	}

	/// <summary>
	/// Occluder weights match the background case of AssignColors: 1 under a midground shape, at
	/// least 0.5 under foreground. blockGrid, and foregroundGrid when non-empty, must be at least
	/// as long as backgroundGrid.
	/// </summary>
	private void Start()
	{
		float[] light = new float[backgroundGrid.Length];
		for(int i=0; i<light.Length; i++)
		{
			light[i] = blockGrid[i].orientation == 0 ? 0f : 1f;
			if(foregroundGrid != null && foregroundGrid.Length > 0 && foregroundGrid[i].orientation != 0)
			{
				light[i] = Mathf.Max(light[i], 0.5f);
			}
		}

		_lighting = new LightingTexture(GetColorMap(backgroundGrid, light, gridWidth, gridHeight), gridHeight, new Vector2(-gridWidth * 0.5f, -gridHeight * 0.5f));
		// Lighting starts at the level's left edge.
		_lighting.Restart(-levelWidth_Half);
	}
	
	/// <summary>
	/// Runs after every Update: a dead player respawns with a new character, and once level time
	/// passes levelLength the player resets without one; both can happen in one frame.
	/// </summary>
	private void LateUpdate()
	{
		if(!_player.alive)
		{
			SetPlayerToStart(true);
		}

		if(GameState.time > GameState.levelLength)
		{
			SetPlayerToStart(false);
		}

		_lighting.Update(Camera.main);
	}
	
	/// <summary>
	/// startPoints must hold at least one entry. E.g. startPoints[0] = 5 in the 120-wide level
	/// places the player at (-60, -10, 0). With createCharacter false, SetCharacter receives null.
	/// </summary>
	public void SetPlayerToStart(bool createCharacter)
	{
		testHeightIndex = Mathf.Clamp(testHeightIndex, 0, startPoints.Length - 1);
		Vector3 levelStart = new Vector3(-levelWidth_Half, startPoints[testHeightIndex] - levelHeight_Half, 0f);
		_player.SetToLevel(levelStart);
		_player.SetCharacter(createCharacter ? UnityEngine.Object.Instantiate(characterPrefab) as Character : null);
		_follow.Snap();
	}

	/// <summary>
	/// Builds a flat sheet of unit quads gridWidth + 40 wide and gridHeight + 10 tall, centred on x
	/// and hanging down from its origin. In the 120-wide level that is 161 × 40 quads, 162 × 41 =
	/// 6642 vertices and 38640 indices.
	/// </summary>
	protected void CreateWater()
	{
		int newWidth = gridWidth + (gridWidthBuffer * 2);
		int newHeight = gridHeight + gridHeightBuffer;
		Vector3[] verts = new Vector3[(newWidth + 1) * (newHeight + 1)];
		int[] triangles = new int[newWidth * newHeight * 6];
		for(int x=0; x<=newWidth; x++)
		{
			for(int y=0; y<=newHeight; y++)
			{
				// Vertex (x, y) is stored at x + y * (newWidth + 1); with newWidth 161, x = 0
				// lands at -80 and x = 161 at 81, and rows go down from 0.
				verts[x + (y * (newWidth + 1))] = new Vector3(x - (newWidth * 0.5f) + 0.5f, -y, 0f);
			}
		}

		int vs = newWidth + 1;
		for(int x=0; x<newWidth; x++)
		{
			for(int y=0; y<newHeight; y++)
			{
				// Six indices per quad: v0 is its top-left vertex, v1 top-right, v2 below v0 and
				// v3 below v1, giving triangles (v0, v1, v2) and (v1, v3, v2).
				int tri = (x + (y * newWidth)) * 6;
				int v = x + (y * vs);

				int v0 = v;
				int v1 = v + 1;
				int v2 = v + vs;
				int v3 = v + vs + 1;

				triangles[tri + 0] = v0;
				triangles[tri + 1] = v1;
				triangles[tri + 2] = v2;
				triangles[tri + 3] = v1;
				triangles[tri + 4] = v3;
				triangles[tri + 5] = v2; 
			}
		}

		Mesh mesh = new Mesh();
		mesh.vertices = verts;
		mesh.triangles = triangles;

		GameObject waterMesh = new GameObject("_water");
		MeshFilter mf = waterMesh.AddComponent<MeshFilter>();
		mf.sharedMesh = mesh;
		MeshRenderer mr = waterMesh.AddComponent<MeshRenderer>();
		mr.sharedMaterial = waterMaterial;
		// The origin sits at the water surface, so the sheet fills from the surface down for
		// newHeight rows.
		waterMesh.transform.position = new Vector3(0f, _waterHeight - levelHeight_Half, 0f);
		// Render layer 4, the same layer Awake gives the water blocks.
		waterMesh.layer = 4;
	}
		
	/// <summary>
	/// The paint methods create a grid on first use or when its length no longer equals gridSize,
	/// then set the one cell under position.
	/// </summary>
	public void PaintBlock(Vector3 position, bool val, bool triangle)
	{
		if(blockGrid == null || blockGrid.Length != gridSize)
		{
			blockGrid = CreateGrid();
		}

		SetGridAtPosition(blockGrid, position, val, triangle);
	}

	public void PaintBackground(Vector3 position, bool val, bool triangle)
	{
		if(backgroundGrid == null || backgroundGrid.Length != gridSize)
		{
			backgroundGrid = CreateGrid();
		}
		
		SetGridAtPosition(backgroundGrid, position, val, triangle);
	}

	public void PaintWater(Vector3 position, bool val)
	{
		if(waterGrid == null || waterGrid.Length != gridSize)
		{
			waterGrid = CreateGrid();
		}
		
		SetGridAtPosition(waterGrid, position, val, false);
	}

	public void PaintForeground(Vector3 position, bool val)
	{
		if(foregroundGrid == null || foregroundGrid.Length != gridSize)
		{
			foregroundGrid = CreateGrid();
		}
		
		// Foreground painting passes blockGrid as helper, so midground cells count as neighbours
		// and a foreground cell over an occupied midground cell gets shape 9.
		SetGridAtPosition(foregroundGrid, position, val, false, blockGrid);
	}
	
	/// <summary>
	/// The fill methods flood from the clicked cell through FillGridAtPosition, after the same grid
	/// creation check as painting.
	/// </summary>
	public void FillBlock(Vector3 position, bool val)
	{
		if(blockGrid == null || blockGrid.Length != gridSize)
		{
			blockGrid = CreateGrid();
		}
		
		FillGridAtPosition(blockGrid, position, val);
	}
	
	public void FillBackground(Vector3 position, bool val)
	{
		if(backgroundGrid == null || backgroundGrid.Length != gridSize)
		{
			backgroundGrid = CreateGrid();
		}
		
		FillGridAtPosition(backgroundGrid, position, val);
	}
	
	public void FillWater(Vector3 position, bool val)
	{
		if(waterGrid == null || waterGrid.Length != gridSize)
		{
			waterGrid = CreateGrid();
		}
		
		FillGridAtPosition(waterGrid, position, val);
	}
	
	public void FillForeground(Vector3 position, bool val)
	{
		if(foregroundGrid == null || foregroundGrid.Length != gridSize)
		{
			foregroundGrid = CreateGrid();
		}
		
		FillGridAtPosition(foregroundGrid, position, val);
	}

	/// <summary>
	/// Replaces all four layers with empty grids of the current gridSize.
	/// </summary>
	public void ClearGrid()
	{
		blockGrid = CreateGrid();
		backgroundGrid = CreateGrid();
		waterGrid = CreateGrid();
		foregroundGrid = CreateGrid();
	}

	/// <summary>
	/// Camera path for CameraFollowOrtho: each waypoint's local x with its size, or 10 when
	/// useDefaultSize is set; with no waypoints, a single point at 0 with size 10.
	/// </summary>
	public GRList<CameraPoint> RealtimeCameraPoints()
	{
		SerializedCameraWaypoint[] spaces = GetCameraPoints();

		if(spaces.Length == 0)
		{
			GRList<CameraPoint> data = new GRList<CameraPoint>(1);
			data.Add(new CameraPoint { position = 0f, size = 10f });
			return data;
		}
		else
		{
			GRList<CameraPoint> data = new GRList<CameraPoint>(spaces.Length);
			for(int i=0; i<spaces.Length; i++)
			{
				data.Add(new CameraPoint { position = spaces[i].position.x, size = spaces[i].useDefaultSize ? 10f : spaces[i].size });
			}
			return data;
		}
	}
	
	/// <summary>
	/// Reads CameraWaypoint components on this object and its active children and orders them with
	/// SerializedCameraWaypoint's default comparison via List.Sort.
	/// </summary>
	public SerializedCameraWaypoint[] GetCameraPoints()
	{
		CameraWaypoint[] cwps = GetComponentsInChildren<CameraWaypoint>();
		
		List<SerializedCameraWaypoint> cameraPoints = new List<SerializedCameraWaypoint>(cwps.Length);
		for(int i=0; i<cwps.Length; i++)
		{
			SerializedCameraWaypoint sd = new SerializedCameraWaypoint();
			sd.useDefaultSize = cwps[i].useDefaultSize;
			sd.size = cwps[i].size;
			sd.position = cwps[i].transform.localPosition;
			cameraPoints.Add(sd);
		}

		cameraPoints.Sort();

		return cameraPoints.ToArray();
	}

	/// <summary>
	/// Builds collider data for the midground from SamplePath's bits (1 reachable open cell, 2
	/// visited by the flood, 4 solid cell beside a reachable one): ramps first, then horizontal box
	/// runs per row, then merged boxes.
	/// </summary>
	public List<BlockColliderData> SampleColliders()
	{
		List<BlockColliderData> blockData = new List<BlockColliderData>();

		byte[] open = SamplePath();

		bool[] triangleGrid = new bool[blockGrid.Length];
		// Ramp pass: a triangle cell the flood reached and not yet part of a ramp starts one;
		// CreateRamp marks each cell of that diagonal run in triangleGrid, so its later cells are
		// skipped here.
		int xFlag = 2;
		for(int i=0; i<triangleGrid.Length; i++)
		{
			if(triangleGrid[i])
				continue;

			BlockColliderData d;
			if(blockGrid[i].triangle && (open[i] & xFlag) == xFlag && CreateRamp(triangleGrid, i, out d))
			{
				blockData.Add(d);
			}
		}

		// Box pass, row by row: a run starts at a bit-4 cell and ends just before the next
		// reachable cell; cells with neither bit stay inside it. At a row end it is cut back to
		// lastPos, its last bit-4 cell. E.g. row bits 4, 4, 1, 4 give boxes 0..1 and 3..3.
		int flag = 4;
		int start = -1;
		int lastPos = -1;
		int lineEnd = gridWidth;

		for(int i=0; i<open.Length; i++)
		{
			// The flush happens before the first cell of the next row is examined, so no run spans
			// two rows.
			if(i == lineEnd)
			{
				lineEnd += gridWidth;
				if(start != -1)
				{
					blockData.Add(FillSpacesWithCollider(start, lastPos));
					start = -1;
					lastPos = -1;
				}
			}
			if(start == -1)
			{
				if((open[i] & flag) == flag)
				{
					start = i;
					lastPos = i;
				}
			}
			else
			{
				if((open[i] & 1) == 1)
				{
					blockData.Add(FillSpacesWithCollider(start, i-1));
					start = -1;
					lastPos = -1;
				}
				
				if((open[i] & flag) == flag)
				{
					lastPos = i;
				}
			}
		}
		// A run still open after the last row is flushed here.
		if(start != -1)
			blockData.Add(FillSpacesWithCollider(start, lastPos));
		
		// Each box offers every later entry to Merge; when it returns true that entry is removed
		// and a stays put, since the next entry has moved into slot a. Ramps are never the target.
		for(int i=0; i<blockData.Count; i++)
		{
			if(blockData[i].ramp)
				continue;

			for(int a=i+1; a<blockData.Count;)
			{
				if(blockData[i].Merge(blockData[a]))
					blockData.RemoveAt(a);
				else
					a++;
			}
		}

		return blockData;
	}
	
	/// <summary>
	/// Removes every collider and platform object under this transform with DestroyImmediate, which
	/// works in edit mode as well as in play.
	/// </summary>
	public void ClearColliders()
	{
		BlockCollider[] bcs = GetComponentsInChildren<BlockCollider>();
		for(int i=0; i<bcs.Length; i++)
		{
			DestroyImmediate(bcs[i].gameObject);
		}
		
		RampCollider[] rcs = GetComponentsInChildren<RampCollider>();
		for(int i=0; i<rcs.Length; i++)
		{
			DestroyImmediate(rcs[i].gameObject);
		}
		
		WaterCollider[] wcs = GetComponentsInChildren<WaterCollider>();
		for(int i=0; i<wcs.Length; i++)
		{
			DestroyImmediate(wcs[i].gameObject);
		}
		
		Platform[] plats = GetComponentsInChildren<Platform>();
		for(int i=0; i<plats.Length; i++)
		{
			DestroyImmediate(plats[i].gameObject);
		}
	}
	
	/// <summary>
	/// Per-cell cast-shadow bits, or null unless background and midground grids match gridSize. Bit
	/// 1: a midground cell without foreground under a non-triangle foreground cell. Bit 2: a
	/// background cell without midground under a non-triangle midground cell. The top row stays 0.
	/// </summary>
	public byte[] CreateCastShadows()
	{
		if(backgroundGrid == null || backgroundGrid.Length != gridSize)
		{
			return null;
		}
		
		if(blockGrid == null || blockGrid.Length != gridSize)
		{
			return null;
		}
		
		byte[] shadows = new byte[backgroundGrid.Length];
		
		for(int i=0; i<shadows.Length; i++)
		{
			int up = i - gridWidth;
			if(up < 0)
			{
				continue;
			}
			// The foreground test is skipped when that grid is null or empty, leaving only bit 2
			// possible.
			if(foregroundGrid != null && foregroundGrid.Length > 0)
			{
				if(blockGrid[i].orientation != 0 && foregroundGrid[i].orientation == 0)
				{
					shadows[i] = (byte)((foregroundGrid[up].orientation != 0 && !foregroundGrid[up].triangle) ? 1 : 0);
				}
			}
			///background - midground - shadow shape
			///background X
			///midground  X
			///shadow      0  / but the block in this scenario had background above.
			if(backgroundGrid[i].orientation != 0 && blockGrid[i].orientation == 0)
			{
				shadows[i] |= (byte)((blockGrid[up].orientation != 0 && !blockGrid[up].triangle) ? 2 : 0);
			}
		}
		
		return shadows;
	}

	/// <summary>
	/// Copies foreground shapes into a fresh grid wherever background and foreground are both
	/// filled and the midground is empty or a triangle; other cells stay empty. Null when any of
	/// the three grids has the wrong size.
	/// </summary>
	public BlockGridSpace[] CreateShadowGrid()
	{
		if(blockGrid == null || blockGrid.Length != gridSize)
		{
			return null;
		}
		
		if(backgroundGrid == null || backgroundGrid.Length != gridSize)
		{
			return null;
		}
		
		if(foregroundGrid == null || foregroundGrid.Length != gridSize)
		{
			return null;
		}

		BlockGridSpace[] shadows = CreateGrid();
		for(int i=0; i<backgroundGrid.Length; i++)
		{
			if(backgroundGrid[i].orientation == 0) continue;
			if(foregroundGrid[i].orientation == 0) continue;
			if(blockGrid[i].orientation != 0 && !blockGrid[i].triangle) continue;
			shadows[i].orientation = foregroundGrid[i].orientation;
		}

		return shadows;
	}

	/// <summary>
	/// Each call replaces the previous rectangle and turns the selection on; ShiftSelection does
	/// nothing until this has run.
	/// </summary>
	public void SetSelection(Vector3 position0, Vector3 position1)
	{
		Point gp0 = GetXYAtPosition(position0);
		Point gp1 = GetXYAtPosition(position1);

		// Corners are swapped so start is top-left. The clamp keeps both corners on cells inside
		// the grid.
		if(gp0.x > gp1.x)
		{
			int xx = gp1.x;
			gp1.x = gp0.x;
			gp0.x = xx;
		}
		if(gp0.y > gp1.y)
		{
			int yy = gp1.y;
			gp1.y = gp0.y;
			gp0.y = yy;
		}

		_selectionStart.x = Mathf.Clamp(gp0.x, 0, gridWidth - 1);
		_selectionStart.y = Mathf.Clamp(gp0.y, 0, gridHeight - 1);
		_selectionEnd.x = Mathf.Clamp(gp1.x, 0, gridWidth - 1);
		_selectionEnd.y = Mathf.Clamp(gp1.y, 0, gridHeight - 1);
		
		_selectionActive = true;
	}
	
	public void ClearSelection()
	{
		_selectionActive = false;
	}

	/// <summary>
	/// Moves or copies the selected orientations by (xMove, yMove) cells. If the rectangle would
	/// leave the grid the call does nothing, and only orientation travels; other cell fields stay
	/// where they were.
	/// </summary>
	public void ShiftSelection(BlockGridSpace[] grid, int xMove, int yMove, bool dupe)
	{
		if(grid == null) return;
		if(!_selectionActive) return;
		if(_selectionStart.x + xMove < 0) return;
		if(_selectionEnd.x + xMove >= gridWidth) return;
		if(_selectionStart.y + yMove < 0) return;
		if(_selectionEnd.y + yMove >= gridHeight) return;

		int w = _selectionEnd.x - _selectionStart.x;
		int h = _selectionEnd.y - _selectionStart.y;

		// Snapshot taken before any write, so overlapping source and destination cells are read
		// before they are overwritten.
		byte[,] cache = new byte[w+1, h+1];

		for(int x=0; x<=w; x++)
		{
			for(int y=0; y<=h; y++)
			{
				int fullPointX = x + _selectionStart.x;
				int fullPointY = y + _selectionStart.y;
				int index = fullPointX + (fullPointY * gridWidth);

				cache[x, y] = grid[index].orientation;

				// When moving, old cells the new rectangle won't cover are emptied: selection x
				// 3..5 (w = 2) moved by +2 clears relative columns 0 and 1 (cells 3 and 4), and
				// the snapshot then lands on 5..7. With dupe the source stays.
				if(!dupe)
				{
					if(x < xMove)
						grid[index].orientation = 0;

					if(x > w + xMove)
						grid[index].orientation = 0;

					if(y < yMove)
						grid[index].orientation = 0;

					if(y > h + yMove)
						grid[index].orientation = 0;
				}
			}
		}

		_selectionStart.x += xMove;
		_selectionEnd.x += xMove;
		_selectionStart.y += yMove;
		_selectionEnd.y += yMove;

		for(int x=0; x<=w; x++)
		{
			for(int y=0; y<=h; y++)
			{
				int fullPointX = x + _selectionStart.x;
				int fullPointY = y + _selectionStart.y;
				int index = fullPointX + (fullPointY * gridWidth);

				grid[index].orientation = cache[x, y];
			}
		}

		// Reshapes every cell of the new rectangle; SetGridOrientation also reaches occupied cells
		// two steps outside it, where old and new content meet.
		for(int x = _selectionStart.x; x <= _selectionEnd.x; x++)
		{
			for(int y = _selectionStart.y; y <= _selectionEnd.y; y++)
			{
				int i = x + y * gridWidth;
				SetGridOrientation(grid, i, gridWidth, gridHeight);
			}
		}
	}
	
	/// <summary>
	/// Nothing happens off the grid or when the cell is already in the requested state, so dragging
	/// over painted cells doesn't reshape them again. 1 and 33 are the starting values for a block
	/// and a triangle before the reshape.
	/// </summary>
	protected void SetGridAtPosition(BlockGridSpace[] grid, Vector3 position, bool occupied, bool triangle, BlockGridSpace[] helperGrid = null)
	{
		int index = GetPointIndexAtPosition(position);

		if(index < 0 || index >= grid.Length)
			return;

		if(occupied == (grid[index].orientation != 0))
			return;
		
		if(occupied)
		{
			if(!triangle)
			{	
				grid[index].orientation = 1;
			}
			else
			{
				grid[index].orientation = 33;
			}
			
		}
		else
		{
			grid[index].orientation = 0;
		}
		
		SetGridOrientation(grid, index, gridWidth, gridHeight, helperGrid);
	}

	/// <summary>
	/// With val true, the connected region of empty or triangle cells becomes blocks (1); with val
	/// false, the connected solid non-triangle region is emptied. Each changed cell is then
	/// reshaped.
	/// </summary>
	protected void FillGridAtPosition(BlockGridSpace[] grid, Vector3 position, bool val)
	{
		byte[] tempGrid = new byte[blockGrid.Length];
		
		Point gp = GetXYAtPosition(position);

		SetPointOccupied(gp.x, gp.y, grid, tempGrid, val);

		for(int i=0; i<tempGrid.Length; i++)
		{
			if((tempGrid[i] & 0x01) == 1)
			{
				grid[i].orientation = (val ? (byte)1 : (byte)0);
				SetGridOrientation(grid, i, gridWidth, gridHeight);
			}
		}
	}
	
	/// <summary>
	/// Each cell stores its own column and row as bytes; 121 columns and 30 rows fit.
	/// </summary>
	protected BlockGridSpace[] CreateGrid()
	{
		BlockGridSpace[] grid = new BlockGridSpace[gridSize];
		for(int i=0; i<grid.Length; i++)
		{
			byte x = (byte)(i % gridWidth);
			byte y = (byte)(i / gridWidth);
			grid[i] = new BlockGridSpace(x, y);
		}
		
		return grid;
	}
	
	/// <summary>
	/// Creates one unparented _blocks object holding the layer's combined mesh and material;
	/// nothing is created when the grid is null.
	/// </summary>
	protected void CreateBlocks(BlockGridSpace[] grid, BlockType blockSet, float depth, int layer, Color dark, Color light, int mask = -1)
	{
		Mesh m = GenerateGridMesh(grid, blockSet, depth, dark, light, true, mask);
		if(m == null) return;
		GameObject bms = new GameObject("_blocks");
		MeshRenderer mr = bms.AddComponent<MeshRenderer>();
		mr.sharedMaterial = blockSet.material;
		MeshFilter mf = bms.AddComponent<MeshFilter>();
		mf.sharedMesh = m;
		bms.layer = layer;
	}
	
	/// <summary>
	/// Combines per-cell meshes into one. Cells at orientation 0 or 1 add nothing; any other shape
	/// n uses blockSet.blocks[n - 1], a random variant when random is set. A mask other than -1 is
	/// ORed into blockInfoField at the buffered cell.
	/// </summary>
	public Mesh GenerateGridMesh(BlockGridSpace[] grid, BlockType blockSet, float depth, Color dark, Color light, bool random=false, int mask=-1)
	{
		List<Color> verticeColors = new List<Color>(5000);

		if(grid == null) return null;

		float wDiv = levelWidth_Half;
		float hDiv = levelHeight_Half - 0.5f;

		Matrix4x4 invertedTrans = new Matrix4x4();
		invertedTrans.SetColumn(0, Vector3.right);
		invertedTrans.SetColumn(1, Vector3.up);
		invertedTrans.SetColumn(2, Vector3.forward);

		List<CombineInstance> cis = new List<CombineInstance>();

		for(int i=0; i<grid.Length; i++)
		{
			if(grid[i].orientation == 0 || grid[i].orientation == 1) continue;
			
			if(mask != -1)
			{
				GameState.blockInfoField[gridWidthBuffer + grid[i].x, gridHeightBuffer + grid[i].y] |= (byte)mask;
			}
			
			// Column x maps to x - levelWidth_Half and row y to levelHeight_Half - 0.5 - y: in the
			// 120-wide level cell (0, 0) sits at (-60, 14.5) and (120, 29) at (60, -14.5).
			invertedTrans.SetColumn(3, new Vector4(grid[i].x - wDiv, hDiv - grid[i].y, depth, 0f));
			byte orien = grid[i].orientation;
			int modelIndex = random ? UnityEngine.Random.Range(0, blockSet.blocks[orien-1].meshes.Length) : 0;
			Mesh m = blockSet.blocks[orien-1].meshes[modelIndex];

			// Non-water layers give all of a block's vertices one color from dark (byte 0) to
			// light (255), about halfway at 128.
			float color = grid[i].color / 255.0f;
			
			if(grid != waterGrid)
			{
				Color c = Color.Lerp(dark, light, color);
				for(int j=0; j<m.vertexCount; j++)
				{
					verticeColors.Add(c);
				}
			}
			else
			{
				// Water vertex j is transparent black when bit j of the color byte is set; a byte
				// has eight bits, so vertices from 8 on stay white.
				for(int j=0; j<m.vertexCount; j++)
				{
					verticeColors.Add((grid[i].color & (1 << j)) == (1 << j) ? new Color(0,0,0,0) : Color.white);
				}
			}

			CombineInstance ci = new CombineInstance();
			ci.mesh = m;
			ci.subMeshIndex = 0;
			ci.transform = invertedTrans;
			cis.Add(ci);
		}

		Mesh result = new Mesh();
		// Colors were appended in instance order, one per source vertex, matching the combined
		// vertex list.
		result.CombineMeshes(cis.ToArray(), true, true);
		result.colors = verticeColors.ToArray();
		return result;
	}

	/// <summary>
	/// Spawns SampleColliders output as children: boxes from colliderPrefab, ramps from
	/// rampColliderPrefab with their direction. Existing colliders stay; ClearColliders removes
	/// them.
	/// </summary>
	public void CreateColliders()
	{
		List<BlockColliderData> blockData = SampleColliders();
		
		foreach(BlockColliderData bd in blockData)
		{
			if(!bd.ramp)
			{
				Transform b = (Instantiate(colliderPrefab.gameObject) as GameObject).transform;
				b.parent = transform;
				b.localPosition = bd.position;
				b.localScale = bd.scale;
			}
			else
			{
				RampCollider rc = Instantiate(rampColliderPrefab) as RampCollider;
				rc.transform.parent = transform;
				rc.direction = bd.direction;
				rc.transform.localPosition = bd.position;
				rc.transform.localScale = bd.scale;
			}
		}
	}

	/// <summary>
	/// Every start point needs a BonusLetter among the direct children (foreach over a Transform
	/// visits only those) with bit i set. E.g. three start points and masks ORing to 0b101 leave
	/// start point 1 reported.
	/// </summary>
	public void RefreshErrorList()
	{
		List<string> errors = new List<string>();
		int startMask = 0;
		foreach(Transform child in transform)
		{
			BonusLetter bl = child.GetComponent<BonusLetter>();
			if(!bl) continue;
			startMask |= bl.startPoints;
		}

		for(int i=0; i<startPoints.Length; i++)
		{
			int siMask = 1 << i;
			if((startMask & siMask) != siMask)
			{
				errors.Add("Start point " + i + " missing bonus letter");
			}
		}

		errorList = errors.ToArray();
	}
	
	/// <summary>
	/// Picks occluders and helper by which grid reference is passed. Water goes to
	/// AssignWaterColors with the midground as neighbour grid; midground is occluded by foreground;
	/// background by midground (1) and foreground (at least 0.5); foreground has none but uses
	/// midground as helper. Only the midground skips cast shadows.
	/// </summary>
	public void AssignColors(BlockGridSpace[] grid)
	{
		if(grid == null)return;

		if(grid == waterGrid)
		{
			AssignWaterColors(waterGrid, blockGrid, gridWidth);
			return;
		}

		float[] colors = new float[grid.Length];
		BlockGridSpace[] helperGrid = null;

		if(grid == blockGrid)
		{
			if(foregroundGrid != null && foregroundGrid.Length > 0)
			{
				for(int i=0; i<colors.Length; i++)
				{
					colors[i] = foregroundGrid[i].orientation == 0 ? 0f : 1f;
				}

				helperGrid = foregroundGrid;
			}
		}

		if(grid == backgroundGrid && grid != null && grid.Length > 0)
		{
			for(int i=0; i<colors.Length; i++)
			{
				colors[i] = blockGrid[i].orientation == 0 ? 0f : 1f;
				if(foregroundGrid != null && foregroundGrid.Length > 0 && foregroundGrid[i].orientation != 0)
				{
					colors[i] = Mathf.Max(colors[i], 0.5f);
				}
			}
		}
		
		if(grid == foregroundGrid)
		{
			helperGrid = blockGrid;
		}

		AssignColors(grid, colors, gridWidth, gridHeight, helperGrid, grid != blockGrid);
	}

	/// <summary>
	/// Lighting map for LightingTexture: flat 0.5 base plus light, with unoccluded shadows scaled
	/// by 0.4; shadows enter only by deciding which empty cells may be lit. Bytes go column by
	/// column, bottom row first: index = (h - y - 1) + x * h, so with h = 30 cell (2, 0) lands at
	/// 89.
	/// </summary>
	public static byte[] GetColorMap(BlockGridSpace[] grid, float[] occludingValues, int w, int h)
	{
		float[] colors;
		float[] lights;
		float[] shadows;
		
		SampleColors(grid, occludingValues, w, h, out colors, out shadows, out lights, null, true, 0.5f, 0.5f, 0.4f);
		
		byte[] map = new byte[grid.Length];
		
		for(int i=0; i<colors.Length; i++)
		{
			int yy = Mathf.FloorToInt(i / (float)w);
			int xx = i - (yy * w);
			
			float val = colors[i] + lights[i];
			map[h - yy - 1 + (xx * h)] = (byte)Mathf.Clamp(val * 255f, 0f, 255f);
		}
		
		return map;
	}
	
	/// <summary>
	/// Color byte = clamp((shadow + light + base) * 255). With gradient the base runs from 0.75 on
	/// the top row to 0.25 on the bottom, otherwise 0.5: an unshadowed, unlit top-row cell gets
	/// 191.25, stored as 191.
	/// </summary>
	public static void AssignColors(BlockGridSpace[] grid, float[] occludingValues, int w, int h, BlockGridSpace[] helperGrid = null, bool castShadows = true, bool gradient = true, float unoccludedMultiply = 1f)
	{
		float gradMin, gradMax;
		
		if(gradient)
		{
			gradMin = 0.25f;
			gradMax = 0.75f;
		}
		else
		{
			gradMin = 0.5f;
			gradMax = 0.5f;
		}
		
		float[] colors;
		float[] lights;
		float[] shadows;
		
		SampleColors(grid, occludingValues, w, h, out colors, out shadows, out lights, helperGrid, castShadows, gradMin, gradMax, unoccludedMultiply);
		
		for(int i=0; i<grid.Length; i++)
		{
			float val = shadows[i] + lights[i] + colors[i];
			grid[i].color = (byte)Mathf.Clamp(val * 255f, 0f, 255f);
		}
	}

	/// <summary>
	/// Each filled water cell takes the mirror of the triangle shape in foreground's matching cell
	/// (33 and 36 swap, 34 and 35 swap) and a color byte GenerateGridMesh reads as per-vertex
	/// transparency bits.
	/// </summary>
	public static void AssignWaterColors(BlockGridSpace[] grid, BlockGridSpace[] foreground, int width)
	{
		if(grid == null || grid.Length == 0) return;
		if(foreground == null || foreground.Length == 0) return;

		for(int i=0; i<grid.Length; i++)
		{
			if(grid[i].orientation == 0) continue;

			// Each test reads foreground and writes grid, so a later test cannot undo an earlier
			// swap.
			if(foreground[i].orientation == 33)
				grid[i].orientation = 36;
			if(foreground[i].orientation == 34)
				grid[i].orientation = 35;
			if(foreground[i].orientation == 35)
				grid[i].orientation = 34;
			if(foreground[i].orientation == 36)
				grid[i].orientation = 33;

			if(grid[i].triangle)
			{
				// 255 sets all eight bits, making the first eight vertices of a triangle water
				// cell transparent.
				grid[i].color = 255;
			}
			else
			{
				int intU = i - width;
				int intL = i - 1;
				int intR = i + 1;
				int intD = i + width;
				int intUL = intU - 1;
				int intUR = intU + 1;
				int intDL = intD - 1;
				int intDR = intD + 1;
				
				int sample = 0;
				
				// Corner bits: 8 is set by the up, left or up-left neighbour, 2 by up, right or
				// up-right, 1 by down, left or down-left, 4 by down, right or down-right. The
				// grid's top and bottom edges count as occupied. E.g. only the left neighbour
				// occupied gives 8 | 1 = 9.
				int masksTUV = 8;
				int masksTRF = 2;
				int masksBTV = 1;
				int masksBRF = 4;
				
				if(intU < 0 || foreground[intU].occupied)
				{
					sample |= masksTUV | masksTRF;
				}
				
				if(intD >= grid.Length || foreground[intD].occupied)
				{
					sample |= masksBTV | masksBRF;
				}
				
				// Left-side neighbours are read only when the cell isn't in column 0, so no row
				// wraps.
				if(i % width != 0)
				{
					if(foreground[intL].occupied)
					{
						sample |= masksTUV | masksBTV;
					}
					
					if(intUL >= 0 && foreground[intUL].occupied)
					{
						sample |= masksTUV;
					}
					
					if(intDL < grid.Length && foreground[intDL].occupied)
					{
						sample |= masksBTV;
					}
				}
				
				// Right-side neighbours are read only when i + 1 isn't the first cell of the next
				// row.
				if(intR % width != 0)
				{
					if(foreground[intR].occupied)
					{
						sample |= masksTRF | masksBRF;
					}
					
					if(intUR > 0 && foreground[intUR].occupied)
					{
						sample |= masksTRF;
					}
					
					if(intDR < grid.Length && foreground[intDR].occupied)
					{
						sample |= masksBRF;
					}
				}
				
				grid[i].color = (byte)sample;
				
				// When this cell has no foreground and the one above is a block, the shape becomes
				// 2.
				if(intU >= 0 && foreground[i].orientation == 0 && foreground[intU].block)
				{
					///Background - midground - shadow shape
					/// B
					/// M
					/// The block above casts this shadow
					grid[i].orientation = 2;
				}
			}
		}
	}
	
	/// <summary>
	/// Produces three per-cell layers: colors (the base gradient), shadows (at most 0, darkening
	/// near occluders) and lights (at least 0, highlighting exposed edges). occludingValues holds
	/// one weight per cell, 1 for fully covered. A grid[i + 1].x != 0 test keeps right-neighbour
	/// reads inside the row.
	/// </summary>
	protected static void SampleColors(BlockGridSpace[] grid, float[] occludingValues, int w, int h, out float[] colors, out float[] shadows, out float[] lights, BlockGridSpace[] helperGrid = null, bool castShadows = true, float gradMin = 0.25f, float gradMax = 0.75f, float unoccludedMultiply = 1f)
	{
		colors = new float[grid.Length];
		
		for(int i=0; i<colors.Length; i++)
		{
			// Row 0 gets gradMax and row h - 1 gradMin: with h = 30 and defaults, 0.75 down to
			// 0.25.
			colors[i] = Mathf.Lerp(gradMax, gradMin, grid[i].y / (float)(h - 1));
		}

		#region "data gathering"
		//////////	//////////	//////////	//////////	/////////
		///Light:///	///Light:///	///Dark:///	///Dark: ///	///Light:///
		/// _      ///	///	_    ///	/// _    ///	///      ///	///      ///
		/// _      ///	/// X    ///	/// X    ///	/// X_   ///	/// XX   ///
		/// X      ///	/// X    ///	/// X    ///	///  _   ///	///  __  ///
		//////////	//////////	//////////	//////////	/////////	
		
		shadows = new float[grid.Length];
		
		// A full occluder darkens by 0.5.
		float ppUnit = -0.5f;
		
		if(castShadows)
		{
			// Starts at the second row; each cell takes the darker of its own occluder and the one
			// above it, e.g. an occluder of 1 overhead gives -0.5.
			for(int i=w; i<shadows.Length; i++)
			{
				int upI = i - w;
				shadows[i] = Mathf.Min((occludingValues[upI] * ppUnit), occludingValues[i] * ppUnit);
			}
		}
		
		///Varied depth shadows
		for(int i=0; i<shadows.Length; i++)
		{
			///Find right neighbor
			int posXShadesRightOnMe = i + 1;
			
			float leftSide = 0f;
			
			// Uses the right neighbour in the same row; it is not yet updated in this pass, so the
			// shadow spreads one cell left.
			if(castShadows && posXShadesRightOnMe < grid.Length && grid[posXShadesRightOnMe].x != 0)
			{
				leftSide = Mathf.Min(occludingValues[posXShadesRightOnMe] * ppUnit, shadows[posXShadesRightOnMe]);
			}
			
			float val = Mathf.Min(shadows[i], occludingValues[i] * ppUnit);
			
			shadows[i] = Mathf.Min(val, leftSide);
		}
		
		
		if(castShadows)
		{
			///Transfer to v shapes
			/*
			vvvv    vvv vvv    vv da v
			x  x -- x    x -- x     x
			
			o-------o-------o-------o
			x       x init  x       x = x
			x       x       x       x
			ooooooooooooooooooooooooooo
			x          replicate    x = x + 1
			x      x                x = x + 1 + 1
			ooooooooooooooooooooooooooo
			here    x            x   x = x + 1 + 1 + 1
			x       x            x   x
			
			
			All shapes mixed together in office tile pattern
			o---o---o---o---
			x   x  a x   x a
			-o---o---o---o--
			x   x a x   x  a
			
			
			Same, but bilateral growth
			Min(north + 1, south + 1, 0)
			*/
			
			int rounds = 5;
			// Five fading rounds: each cell takes the minimum of itself, the cell above + 0.1 and
			// the right neighbour + 0.1 capped at 0. The cell above is already updated in the same
			// pass, so one round fades all the way down (-0.5, -0.4, ... 0); the leftward spread
			// gains one cell per round.
			float step = 0.1f;
			
			for(int j=0; j<rounds; j++)
			{
				for(int i=0; i<shadows.Length; i++)
				{
					int northGridPos = i - w;
					int southGridPos = i + 1;
					
					float bUp = 0f;
					
					if(northGridPos >= 0)
					{
						bUp = shadows[northGridPos] + step;
					}
					
					float bDown = 0f;
					
					if(southGridPos >= 0 && southGridPos < grid.Length && grid[southGridPos].x != 0)
					{
						bDown = shadows[southGridPos] + step;
					}
					
					bUp = Mathf.Min(bUp, shadows[i]);
					bDown = Mathf.Min(bDown, 0f);
					
					shadows[i] = Mathf.Min(bUp, bDown);
				}
			}
		}
		
		///Block Sharp Edge Bonus
		for(int i=0; i<shadows.Length; i++)
		{
			// Cells with no occluder are scaled, e.g. -0.3 becomes -0.12 with the 0.4 GetColorMap
			// passes; the default 1 leaves them unchanged.
			if(occludingValues[i] == 0)
			{
				shadows[i] *= unoccludedMultiply;
			}
		}
		
		//////////	//////////	//////////	//////////	/////////
		///Light:///	///Light:///	///Dark:///	///Dark: ///	///Light:///
		/// _      ///	///	_    ///	/// _    ///	///      ///	///      ///
		/// _      ///	/// X    ///	/// X    ///	/// X_   ///	/// XX   ///
		/// X      ///	/// X    ///	/// X    ///	///  _   ///	///  __  ///
		//////////	//////////	//////////	//////////	/////////	
		
		
		lights = new float[grid.Length];
		
		float greatestLight = 0.5f;
		
		for(int i=w; i < lights.Length; i++)
		{
			if(grid[i].orientation == 0)
			{
				// Filled cells may reach 0.5, empty cells 0.3, or 0 when already in shadow.
				greatestLight = shadows[i] < 0f ? 0f : 0.3f;
			}
			else
			{
				greatestLight = 0.5f;
			}
			
			int upI = i - w;
			
			// Top-face light: a cell is lit only when it and the cell above are unoccluded and
			// that cell is empty in grid and helperGrid. A filled cell under open space with no
			// occluders gets 0.5; row 0 stays 0.
			float val = Mathf.Min((1 - occludingValues[upI]) * greatestLight, (1 - occludingValues[i]) * greatestLight);
			
			bool lightedElsewhere = grid[upI].orientation == 0;
			
			if(helperGrid != null)
			{
				lightedElsewhere &= helperGrid[upI].orientation == 0;
			}
			
			lights[i] = Mathf.Min(val, lightedElsewhere ? greatestLight : 0f);
		}
		
		// Side light: a cell whose right neighbour in the same row is empty in both grids takes up
		// to its own cap, or keeps the neighbour's light, limited by the neighbour's occluder
		// weight.
		for(int i=0; i<lights.Length; i++)
		{
			if(grid[i].orientation == 0)
			{
				greatestLight = shadows[i] < 0f ? 0f : 0.3f;
			}
			else
			{
				greatestLight = 0.5f;
			}
			
			int leftSideValue = i + 1;
			
			float leftSide = 0f;
			
			if(leftSideValue < grid.Length && grid[leftSideValue].x != 0)
			{
				bool lightedElsewhere = grid[leftSideValue].orientation == 0;
				
				if(helperGrid != null)
				{
					lightedElsewhere &= helperGrid[leftSideValue].orientation == 0;
				}
				
				leftSide = Mathf.Max(lights[leftSideValue], lightedElsewhere ? greatestLight : 0f);
				leftSide = Mathf.Min((1 - occludingValues[leftSideValue]) * greatestLight, leftSide);
			}
			
			lights[i] = Mathf.Max(leftSide, lights[i]);
		}
		
		///DUPE
		///////////	///////////	///////////	///////////	///////////
		///	Light:  ///	///Light:  ///	///Light:  ///	///Light:  ///	///Light:  ///
		///	-        ///	///	-     ///	///  -    ///	///0---O  ///	/// -O---O ///
		///	-        ///	///	-     ///	/// 0O---O ///	///O---O  ///	/// 0----O ///
		///	0        ///	///0-     ///	///0O---O ///	/// 0----O ///	///O---O  ///
		///	__       ///	///_      ///	///O---O  ///	/// O----O ///	/// O----O ///
		///////////	///////////	///////////	///////////	///////////
		///////////	///////////	///////////	///////////	///////////
		
		float rawShadeMatch = 0.1f;
		
		// Five rounds fade light by 0.1 per cell downward (the cell above is already updated, so
		// in one round) and leftward (one cell per round): a 0.5 top face gives 0.4 and 0.3 in the
		// cells below.
		for(int j=0; j<5; j++)
		{
			for(int i=0; i<lights.Length; i++)
			{
				int northGridPos = i - w;
				int southGridPos = i + 1;
				
				float northSide = 0f;
				
				if(northGridPos >= 0)
				{
					northSide = lights[northGridPos] - rawShadeMatch;
				}
				
				float southSide = 0f;
				
				if(southGridPos < grid.Length && grid[southGridPos].x != 0)
				{
					southSide = lights[southGridPos] - rawShadeMatch;
				}
				
				northSide = Mathf.Max(northSide, lights[i]);
				southSide = Mathf.Max(southSide, 0f);
				
				lights[i] = Mathf.Max(northSide, southSide);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Box collider for indices start..end of one row. E.g. columns 0..3 of row 0 in the 120-wide
	/// level start as centre (-58.5, 14.5), size 4 × 1.
	/// </summary>
	protected BlockColliderData FillSpacesWithCollider(int start, int end)
	{
		float xCenter = ((end % gridWidth) + (start % gridWidth)) * 0.5f - levelWidth_Half;
		float yCenter = (levelHeight_Half - (start / gridWidth)) - 0.5f;
		float height = 1f;
		float width = end - start + 1;  
		
		// A top-row box grows gridHeightBuffer upward, and a bottom-row box downward: the example
		// becomes height 11 centred at y 19.5.
		if(start < gridWidth)
		{
			height += gridHeightBuffer;
			yCenter += (gridHeightBuffer * 0.5f);
		}
		
		if(start >= gridWidth * gridHeight - gridWidth)
		{
			height += gridHeightBuffer;
			yCenter -= (gridHeightBuffer * 0.5f);
		}
		
		int startX = start % gridWidth;
		
		// A box starting at column 0 gains 40 cells, all past the left edge because the centre
		// moves 20: the example becomes centre x -78.5, width 44, right edge unchanged at -56.5.
		if(startX == 0)
		{
			width += gridWidthBuffer * 2;
			xCenter -= gridWidthBuffer;
		}
		
		BlockColliderData bcd = new BlockColliderData();
		bcd.position = new Vector3(xCenter, yCenter, 0f);
		bcd.scale = new Vector3(width, height, 1f);
		bcd.direction = (byte)0;
		bcd.ramp = false;
		
		return bcd;
	}
	
	/// <summary>
	/// Platform below the level, centred 2.5 below its bottom edge; a run touching column 0 or the
	/// last column extends gridWidthBuffer past that side. E.g. 0..120 becomes -20..140, centred at
	/// x 0 with width 161.
	/// </summary>
	protected PlatformData FillAreaWithPlatform(int start, int end)
	{
		if(start == 0)
		{
			start -= gridWidthBuffer;
		}
		
		if(end == gridWidth - 1)
		{
			end += gridWidthBuffer;
		}

		float xCenter = (start + end) * 0.5f - levelWidth_Half;
		float yCenter = -(levelHeight_Half + 2.5f);

		return new PlatformData () { position = new Vector3(xCenter, yCenter, 0f), width = (end - start + 1)};
	}

	/// <summary>
	/// Follows a diagonal run of identical triangles downward from position, marking each in
	/// triangleGrid. Directions 0 and 3 step one row down and one column left (gridWidth - 1), 1
	/// and 2 down and right; other orientations return false. E.g. 34 at (5,10), (6,11), (7,12)
	/// gives direction 1, centre (-54, 3.5), scale 3 × 3.
	/// </summary>
	protected bool CreateRamp(bool[] triangleGrid, int position, out BlockColliderData d)
	{
		d = new BlockColliderData();

		BlockGridSpace[] grid = blockGrid;

		float wDiv = levelWidth_Half;
		float hDiv = levelHeight_Half - 0.5f;

		int dir = grid[position].orientation - 33;

		int shift = 0;
		switch(dir)
		{
			case 0:
			case 3:
				shift = gridWidth - 1;
				break;

			case 1:
			case 2:
				shift = gridWidth + 1;
				break;
		}

		if(shift == 0)
			return false;

		int currentPosition = position;
		bool found = true;
		float triNumber = 0f;

		Vector3 start = new Vector3(grid[currentPosition].x - wDiv, hDiv - grid[currentPosition].y, 0f);
		Vector3 end = start;

		while(found)
		{
			if(currentPosition >= grid.Length || currentPosition < 0)
				break;

			int o = grid[currentPosition].orientation;

			found = o - 33 == dir;

			if(found)
			{
				triNumber += 1f;
				triangleGrid[currentPosition] = true;
				end = new Vector3(grid[currentPosition].x - wDiv, hDiv - grid[currentPosition].y, 0f);
				currentPosition += shift;
			}
		}
		
		Vector3 center = Vector3.Lerp(start, end, 0.5f);
		d.position = center;

		d.scale = new Vector3(triNumber, triNumber, 1f);
		d.direction = (byte)dir;
		d.ramp = true;

		return true;
	}

	/// <summary>
	/// Floods from each start point (column 0, row gridHeight - point - 1) through empty and
	/// triangle midground cells: bit 1 reachable, bit 2 visited, including the solid cells where
	/// the flood stopped. Then each unreached cell touching a reachable non-triangle cell above,
	/// below or beside it in the same row gets bit 4.
	/// </summary>
	protected byte[] SamplePath()
	{
		byte[] openGrid = new byte[blockGrid.Length];
		
		for(int i=0; i<startPoints.Length; i++)
		{
			SetPointOccupied(0, gridHeight - startPoints[i] - 1, blockGrid, openGrid);
		}
		
		for(int i=0; i<openGrid.Length; i++)
		{
			if((openGrid[i] & 0x01) == 1) continue;
			int idx;
			
			idx = i - gridWidth;
			
			if(idx >= 0 && ((openGrid[idx] & 0x01) == 1) && !blockGrid[idx].triangle) 
			{
				openGrid[i] |= 0x04;
				continue;
			}
			
			idx = i + gridWidth;
			
			if(idx < openGrid.Length && ((openGrid[idx] & 0x01) == 1) && !blockGrid[idx].triangle) 
			{
				openGrid[i] |= 0x04;
				continue;
			}
			
			idx = i - 1;
			
			if(idx >= 0 && ((i / gridWidth) == (idx / gridWidth)) && ((openGrid[idx] & 0x01) == 1) && !blockGrid[idx].triangle) 
			{
				openGrid[i] |= 0x04;
				continue;
			}
			
			idx = i + 1;
			
			if(idx < openGrid.Length && ((i / gridWidth) == (idx / gridWidth)) && ((openGrid[idx] & 0x01) == 1) && !blockGrid[idx].triangle) 
			{
				openGrid[i] |= 0x04;
				continue;
			}
		}
		
		return openGrid;
	}
	
	/// <summary>
	/// Floods the foreground from every border cell; each unflooded cell then becomes 1 when the
	/// path flood didn't reach it and 0 otherwise. Cells without bit 1 beside a cell with bit 1 in
	/// both this grid and the path grid get bit 4.
	/// </summary>
	protected byte[] SampleForegroundEdges()
	{
		byte[] openGrid = new byte[blockGrid.Length];
		
		for(int i=0; i<gridWidth; i++)
		{
			SetPointOccupied(i, 0, foregroundGrid, openGrid);
			SetPointOccupied(i, gridHeight - 1, foregroundGrid, openGrid);
		}
		
		for(int i=0; i<gridHeight; i++)
		{
			SetPointOccupied(0, i, foregroundGrid, openGrid);
			SetPointOccupied(gridWidth - 1, i, foregroundGrid, openGrid);
		}
		
		byte[] pathGrid = SamplePath();
		
		for(int i=0; i<openGrid.Length; i++)
		{
			if((openGrid[i] & 0x01) == 1) continue;
			openGrid[i] = ((pathGrid[i] & 0x01) == 0) ? (byte)0x01 : (byte)0x00;
		}
		
		for(int i=0; i<openGrid.Length; i++)
		{
			if((openGrid[i] & 0x01) == 1) continue;
			int idx;
			
			idx = i - 1;
			
			if(idx < 0) continue;
			
			if(((openGrid[idx] & 0x01) == 1) && ((pathGrid[idx] & 0x01) == 1))
			{
				openGrid[i] |= 0x04;
				continue;
			}
			
			idx = i + 1;
			
			if(idx >= openGrid.Length) continue;
			
			if(((openGrid[idx] & 0x01) == 1) && ((pathGrid[idx] & 0x01) == 1))
			{
				openGrid[i] |= 0x04;
				continue;
			}
			
			idx = i - gridWidth;
			
			if(idx < 0) continue;
			
			if(((openGrid[idx] & 0x01) == 1) && ((pathGrid[idx] & 0x01) == 1))
			{
				openGrid[i] |= 0x04;
				continue;
			}
			
			idx = i + gridWidth;
			
			if(idx >= openGrid.Length) continue;
			
			if(((openGrid[idx] & 0x01) == 1) && ((pathGrid[idx] & 0x01) == 1))
			{
				openGrid[i] |= 0x04;
				continue;
			}
		}
		
		return openGrid;
	}

	/// <summary>
	/// Recursive four-way flood. Bit 2 marks a cell visited so each is handled once; a cell gets
	/// bit 1 and spreads only when (triangle or empty) equals val, otherwise the flood stops there.
	/// The column check prevents row wrapping, and rows off the grid fail the index check.
	/// </summary>
	protected void SetPointOccupied(int x, int y, BlockGridSpace[] grid, byte[] open, bool val = true)
	{
		if(x < 0 || x >= gridWidth)
			return;

		int idx = x + (y * gridWidth);

		if(idx >= open.Length || idx < 0)
			return;

		byte mask = 0x02;

		if((open[idx] & mask) == mask)
			return;

		open[idx] |= mask;

		if((grid[idx].triangle || grid[idx].orientation == 0) == val)
		{
			open[idx] |= 0x01;
		}
		else
		{
			return;
		}
		
		SetPointOccupied(x-1, y, grid, open, val);
		SetPointOccupied(x+1, y, grid, open, val);
		SetPointOccupied(x, y+1, grid, open, val);
		SetPointOccupied(x, y-1, grid, open, val);
	}
	
	/// <summary>
	/// Column rounds because cell centres sit at whole x offsets; row floors because row edges lie
	/// on whole heights, with rows growing downward. E.g. local (-59.6, 14.2) gives (0, 0) and y
	/// -14.9 gives row 29. No range check here.
	/// </summary>
	protected Point GetXYAtPosition(Vector3 position)
	{
		position = transform.InverseTransformPoint(position);
		int x = Mathf.RoundToInt(position.x + levelWidth_Half);
		int y = Mathf.FloorToInt(levelHeight_Half - position.y);
		return new Point(x, y);
	}
	
	/// <summary>
	/// Returns -1 for a column off the grid; rows are not checked, so callers compare the index
	/// with the grid length.
	/// </summary>
	protected int GetPointIndexAtPosition(Vector3 position)
	{
		position = transform.InverseTransformPoint(position);
		int x = Mathf.RoundToInt(position.x + levelWidth_Half);
		int y = Mathf.FloorToInt(levelHeight_Half - position.y);
		if(x < 0 || x >= gridWidth)
			return -1;
		return x + (y * gridWidth);
	}

	/// <summary>
	/// Draws in this object's local space: backdrop and frame, beat lines, scrub marker, start and
	/// end markers, cell lines, water lines, the grids enabled in viewMask and the selection.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		transform.position = Vector3.zero;

		Gizmos.color = backgroundColor;
		Gizmos.DrawCube(new Vector3(0f, 0f, 3f), new Vector3(levelWidth, levelHeight, 0.5f));
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(levelWidth, levelHeight, 2f));
		
		// Beat spacing: 0.5 s per beat at 10 units a second is 5 units, so bps = 120 / 5 = 24 and
		// beatD = 120 / 24 = 5, a line every 5 units alternating yellow and white.
		float secsPerBeat = 60f / bpm;
		float widthPerSec = 10f;
		float widthPerBeat = widthPerSec * secsPerBeat;
		float bps = levelWidth / widthPerBeat;
		
		float beatD = levelWidth / bps;
		float t = -levelWidth_Half;
		bool yell = true;
		while(t < levelWidth_Half)
		{
			if(yell) Gizmos.color = Color.yellow;
			else Gizmos.color = Color.white;
			yell = !yell;
			Gizmos.DrawLine(new Vector3(t, -levelHeight, 0f), new Vector3(t, levelHeight, 0f));
			t += beatD;
		}

		// Scrub cube 2 units below the level with two lines rising through the level at its edges.
		Vector3 scrubPos = new Vector3(_scrubPosition, -(levelHeight * 0.5f) - 2, 0f);
		Gizmos.color = Color.green;
		Gizmos.DrawCube(scrubPos, Vector3.one);
		Gizmos.DrawLine(new Vector3(scrubPos.x - 0.5f, scrubPos.y, 0f), new Vector3(scrubPos.x - 0.5f, scrubPos.y + levelHeight + 3.5f, 0f));
		Gizmos.DrawLine(new Vector3(scrubPos.x + 0.5f, scrubPos.y, 0f), new Vector3(scrubPos.x + 0.5f, scrubPos.y + levelHeight + 3.5f, 0f));
		
		for(int i=0; i<startPoints.Length; i++)
		{
			// Magenta start markers one unit left of the level, centred on their row with a
			// 10-unit line along its bottom edge; end markers mirror this in blue on the right.
			Vector3 startPos = new Vector3(-(levelWidth_Half + 1f), startPoints[i] + 0.5f - levelHeight * 0.5f, 0f);
			Gizmos.color = Color.magenta;
			Gizmos.DrawCube(startPos, Vector3.one);
			Gizmos.DrawLine(new Vector3(startPos.x, startPos.y - 0.5f, 0), new Vector3(startPos.x + 10, startPos.y - 0.5f, 0f));
		}
		for(int i=0; i<endPoints.Length; i++)
		{
			Vector3 endPos = new Vector3(levelWidth_Half + 1f, endPoints[i] + 0.5f - levelHeight * 0.5f, 0f);
			Gizmos.color = Color.blue;
			Gizmos.DrawCube(endPos, Vector3.one);
			Gizmos.DrawLine(new Vector3(endPos.x, endPos.y - 0.5f, 0), new Vector3(endPos.x - 10, endPos.y - 0.5f, 0f));
		}
		
		// Lines on cell edges: levelWidth + 2 verticals from -levelWidth_Half - 0.5 (122 in the
		// 120-wide level) and only the interior horizontals.
		int verticalLines = (int)levelWidth + 2;
		int horizontalLines = (int)levelHeight;
		
		Gizmos.color = new Color(1f, 1f, 1f, 0.25f);
		
		for(int i=0; i<verticalLines; i++)
		{
			float x = -levelWidth_Half - 0.5f + i;
			Vector3 from = new Vector3(x, levelHeight_Half, 0f);
			Vector3 to = new Vector3(x, -levelHeight_Half, 0f);
			Gizmos.DrawLine(from, to);
		}
		
		for(int i=1; i<horizontalLines; i++)
		{
			float y = levelHeight_Half - i;
			Vector3 from = new Vector3(-levelWidth_Half - 0.5f, y, 0f);
			Vector3 to = new Vector3(levelWidth_Half + 0.5f, y, 0f);
			Gizmos.DrawLine(from, to);
		}

		// Green marks waterBackgroundHeight and blue the water surface, both converted with value
		// - levelHeight_Half.
		Vector3 waterBack0 = new Vector3(-levelWidth_Half, _waterBackgroundHeight - levelHeight_Half, 0f);
		Vector3 waterBack1 = new Vector3(levelWidth_Half, _waterBackgroundHeight - levelHeight_Half, 0f);
		Gizmos.color = Color.green;
		Gizmos.DrawLine(waterBack0, waterBack1);

		Vector3 water0 = new Vector3(-levelWidth_Half, _waterHeight - levelHeight_Half, 0f);
		Vector3 water1 = new Vector3(levelWidth_Half, _waterHeight - levelHeight_Half, 0f);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(water0, water1);

		// Each layer is drawn at the depth CreateBlocks gives it in Awake.
		if((viewMask & NORMAL_VIEWMASK) == NORMAL_VIEWMASK)
			DrawBlockGrid(blockGrid, new Color(0.5f, 0.5f, 0.5f, 0.25f), -2);
		if((viewMask & BACKGROUND_VIEWMASK) == BACKGROUND_VIEWMASK)
			DrawBlockGrid(backgroundGrid, new Color(0f, 0f, 0f, 0.25f), 1);
		if((viewMask & WATER_VIEWMASK) == WATER_VIEWMASK)
			DrawBlockGrid(waterGrid, new Color(0f, 0.5f, 0.5f, 0.25f), 0f);
		if((viewMask & FOREGROUND_VIEWMASK) == FOREGROUND_VIEWMASK)
			DrawBlockGrid(foregroundGrid, new Color(1f, 1f, 1f, 0.25f), -2.5f);

		if(_selectionActive)
		{
			// Inclusive corners, so a single-cell selection has diff 0 and draws a 1 × 1 box.
			Vector3 diff = new Vector3(_selectionEnd.x - _selectionStart.x, _selectionEnd.y - _selectionStart.y, 0f);
			Vector3 lower = new Vector3(-levelWidth_Half + _selectionStart.x + (diff.x * 0.5f), levelHeight_Half - 0.5f - _selectionStart.y - (diff.y * 0.5f), 0f);
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(lower, diff + Vector3.one);
		}
	}

	/// <summary>
	/// One cube per filled cell at its centre; a null grid draws nothing.
	/// </summary>
	protected void DrawBlockGrid(BlockGridSpace[] grid, Color c, float depth)
	{
		if(grid == null) return;
		Gizmos.color = c;
		for(int i=0; i<grid.Length; i++)
		{
			if(grid[i].orientation == 0) continue;
			Vector3 vec = new Vector3(-levelWidth_Half + grid[i].x, levelHeight_Half - 0.5f - grid[i].y, depth);
			Gizmos.DrawCube(vec, new Vector3(1f, 1f, 0.9f));
		}
	}

	/// <summary>
	/// Cells with data drawn as cubes at z -4, shading from yellow to red by density (Color.Lerp
	/// clamps it to 0..1).
	/// </summary>
	protected void DrawHeatmap(HeatmapGrid grid)
	{
		if(grid == null) return;
		for(int i=0; i<grid.Length; i++)
		{
			if(grid[i] == null || !grid[i].data)
				continue;

			byte xx = (byte)(i % gridWidth);
			byte yy = (byte)(i / gridWidth);
			Vector3 vec = new Vector3(-levelWidth_Half + xx, (gridHeight * 0.5f) - 0.5f  - yy, -4f);
			Gizmos.color = Color.Lerp(Color.yellow, Color.red, grid[i].density);
			Gizmos.DrawCube(vec, new Vector3(1f, 1f, 0.9f));
		}
	}
}
