/*
 * Holds one tower level built from a byte buffer: end heights, camera points, water heights and a
 * list of pooled objects, with water meshes created once in the constructor. Data loads in one
 * pass with LoadFromData, or over several frames with BeginStream, repeated Stream calls and
 * EndStream, which share the reader position and the stream fields. LoadStartData later rewinds
 * the same buffer to build the player path for a chosen start. Heights are shifted by
 * LevelReader.currentTower's half height, so that tower must be loaded before construction or
 * loading.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Represent a loaded level
/// </summary>
public class LoadedLevel
{
	/// <summary>
	/// Level-space water surface height: the stored byte with 0 replaced by -10, minus the tower's
	/// half height; the world position is set separately on _water.
	/// </summary>
	protected float _waterHeight;
	public float waterHeight { get { return _waterHeight; } }
	protected float _waterBackgroundHeight;
	public float waterBackgroundHeight { get { return _waterBackgroundHeight; } }

	protected float _playerStartHeight;
	public float playerStartHeight { get { return _playerStartHeight; } }
	protected GRList<PlayerPathPoint> _playerPath;
	public GRList<PlayerPathPoint> playerPath { get { return _playerPath; } }

	protected GRList<CameraPoint> _cameraPoints;
	public GRList<CameraPoint> cameraPoints { get { return _cameraPoints; } }

	public bool streaming { get; protected set; }

	protected Transform _water;
	protected BackgroundParallax _bgLevel0;
	protected BackgroundParallax _bgLevel1;
	protected BackgroundParallax _bgLevel2;
	
	/// <summary>
	/// World-space y of each level end, in file order; DetermineEndIndex chooses among these.
	/// </summary>
	protected GRList<float> _endHeights;
	public GRList<float> endHeights { get { return _endHeights; } }

	/// <summary>
	/// Reads LevelReader.currentTower for the water mesh sizes, so a tower must be loaded first.
	/// The three parallax layers get move scales of 0.25, 0.5 and 1.
	/// </summary>
	public LoadedLevel(Material waterMaterial, Material waterTop)
	{
		_reader = new ByteReader();
		_bgReader = new ByteReader();
		_objects = new GRList<SaveableObject>(100);
		_playerPath = new GRList<PlayerPathPoint>(30);
		_endHeights = new GRList<float>(5);
		_cameraPoints = new GRList<CameraPoint>(10);

		CreateWater(waterMaterial, waterTop);

		_bgLevel0 = new GameObject("_bgLevel0").AddComponent<BackgroundParallax>();
		_bgLevel1 = new GameObject("_bgLevel1").AddComponent<BackgroundParallax>();
		_bgLevel2 = new GameObject("_bgLevel2").AddComponent<BackgroundParallax>();
		_bgLevel0.moveScale = 0.25f;
		_bgLevel1.moveScale = 0.5f;
		_bgLevel2.moveScale = 1;
	}

	public void LoadFromData(byte[] data, Matrix4x4 location, SaveableObject[] prefabs, int index)
	{
		// Set first, so it already holds this level's index while the objects below deserialize.
		LevelReader.currentLoadingIndex = index;

		_reader.bytes = data;
		_endHeights.Clear();
		_cameraPoints.Clear();

		// Objects from the previous load get FreeActive before their references are dropped.
		for (int i = 0; i < _objects.count; i++)
			_objects[i].FreeActive();
		_objects.Clear();
		
		byte levelVersion = _reader.ReadByte();
		
		// Start records are skipped here and read later by LoadStartData; each is one byte, a
		// count byte, then count five-byte path points (an action byte and a float), hence count *
		// 5.
		int bgCount = _reader.ReadByte();
		for (int i = 0; i < bgCount; i++)
		{
			byte bgIndex = _reader.ReadByte();
			int startCount = _reader.ReadByte() * 5;
			
			_reader.Seek(startCount, SeekOrigin.Current);
		}
		
		// Read end heights
		int endCount = _reader.ReadByte();
		for (int i = 0; i < endCount; i++)
		{
			// Example: a byte of 20 with levelHeight_Half 12 gives level y 8, which location maps
			// to world space; only the y is kept.
			_endHeights.Add(location.MultiplyPoint(new Vector3(0, _reader.ReadByte() - LevelReader.currentTower.levelHeight_Half, 0)).y);
		}
		
		// Read camera data
		int camPointCount = _reader.ReadByte();
		for (int i = 0; i < camPointCount; i++)
		{
			CameraPoint cameraPoint;
			cameraPoint.position = _reader.ReadSingle();
			// Sorted points get a fixed size of 10 and carry no size float in the data, so this
			// flag decides how many bytes the record uses.
			bool isSorted = _reader.ReadBool();
			if (isSorted)
				cameraPoint.size = 10;
			else
				cameraPoint.size = _reader.ReadSingle();

			_cameraPoints.Add(cameraPoint);
		}
		
		// A stored 0 becomes -10, then both heights are shifted by the half height; with
		// levelHeight_Half 12, a byte of 0 ends at -22 and a byte of 5 at -7.
		_waterHeight = _reader.ReadByte();
		if (_waterHeight == 0)
			_waterHeight = -10;
		
		_waterBackgroundHeight = _reader.ReadByte();
		if (_waterBackgroundHeight == 0)
			_waterBackgroundHeight = -10;

		_waterHeight -= LevelReader.currentTower.levelHeight_Half;
		_waterBackgroundHeight -= LevelReader.currentTower.levelHeight_Half;
		
		_water.position = location.MultiplyPoint(new Vector3(0, _waterHeight, 0));
		_waterBackground.position = location.MultiplyPoint(new Vector3(0, _waterBackgroundHeight, 0));
		
		// Runs after the header, so the reader sits on the object record count; levelVersion
		// decides whether each record has two extra bytes.
		ReadPrefabList(_reader, prefabs, location, levelVersion);
		
		for (int i = 0; i < _objects.count; i++)
			_objects[i].OnDeserialized(_objects);
		
		for (int i = 0; i < prefabs.Length; i++)
			if (prefabs[i] != null) prefabs[i].recycler.FreeActiveObjects();
	}

	protected ByteReader _reader;
	protected ByteReader _bgReader;
	protected GRList<SaveableObject> _objects;
	protected byte _version;
	protected int _prefabCount;
	protected int _streamProgress;
	protected SaveableObject[] _streamPrefabs;
	protected Matrix4x4 _streamLocation;
	protected Transform _waterBackground;

	/// <summary>
	/// Reads the same header as LoadFromData but stops after the record count, leaving the reader
	/// on the first object record. It does not set LevelReader.currentLoadingIndex, and water
	/// placement waits until streaming completes.
	/// </summary>
	public void BeginStream(byte[] data, Matrix4x4 location, SaveableObject[] prefabs)
	{
		_streamLocation = location;
		_streamPrefabs = prefabs;

		_reader.bytes = data;
		_endHeights.Clear();
		_cameraPoints.Clear();
		
		for (int i = 0; i < _objects.count; i++)
			_objects[i].FreeActive();
		_objects.Clear();
		
		_version = _reader.ReadByte();
		
		int bgCount = _reader.ReadByte();
		for (int i = 0; i < bgCount; i++)
		{
			byte bgIndex = _reader.ReadByte();
			int startCount = _reader.ReadByte() * 5;
			
			_reader.Seek(startCount, SeekOrigin.Current);
		}
		
		// Read end heights
		int endCount = _reader.ReadByte();
		for (int i = 0; i < endCount; i++)
		{
			_endHeights.Add(location.MultiplyPoint(new Vector3(0, _reader.ReadByte() - LevelReader.currentTower.levelHeight_Half, 0)).y);
		}
		
		// Read camera data
		int camPointCount = _reader.ReadByte();
		for (int i = 0; i < camPointCount; i++)
		{
			CameraPoint cameraPoint;
			cameraPoint.position = _reader.ReadSingle();
			bool isSorted = _reader.ReadBool();
			if (isSorted)
				cameraPoint.size = 10;
			else
				cameraPoint.size = _reader.ReadSingle();
			
			_cameraPoints.Add(cameraPoint);
		}
		
		_waterHeight = _reader.ReadByte();
		if (_waterHeight == 0)
			_waterHeight = -10;
		
		_waterBackgroundHeight = _reader.ReadByte();
		if (_waterBackgroundHeight == 0)
			_waterBackgroundHeight = -10;
		
		_waterHeight -= LevelReader.currentTower.levelHeight_Half;
		_waterBackgroundHeight -= LevelReader.currentTower.levelHeight_Half;

		_prefabCount = _reader.ReadUInt16();
		_streamProgress = 0;
		streaming = true;
	}

	public void EndStream()
	{
		// Progress above 1 is clamped to 1, so this reads every remaining record and runs the
		// finishing steps; it must come before streaming is cleared, since Stream returns at once
		// when not streaming.
		Stream(1.1f);
		streaming = false;
	}

	public void Stream(float progress)
	{
		if (!streaming)
			return;
		
		if (_streamProgress == _prefabCount)
			return;

		// Example: with 37 records, progress 0.5 reads up to record 18 and a later 0.75 up to 27.
		// The reader keeps its place between calls, so _reader must not be moved, as LoadStartData
		// does, until all records are read.
		progress = Mathf.Clamp(progress, 0f, 1f);
		int end = Mathf.FloorToInt(_prefabCount * progress);

		for (int i = _streamProgress; i < end; i++)
		{
			ushort prefabIndex = _reader.ReadUInt16();
			byte dataLength = _reader.ReadByte();
			if (_version == 1)
			{
				// This data is not used.
				_reader.ReadByte();
				_reader.ReadByte();
			}

			ushort actualLength = _reader.ReadUInt16();
			
			// Records with an out-of-range index or an empty prefab slot are skipped by their
			// payload size, keeping the reader aligned with the next record.
			if (prefabIndex >= _streamPrefabs.Length || _streamPrefabs[prefabIndex] == null)
			{
				Debug.LogWarning("Unindexed prefab: " + prefabIndex);
				_reader.Seek(actualLength, SeekOrigin.Current);
			}
			else
			{
				if (_streamPrefabs[prefabIndex] == null)
					Debug.Log(prefabIndex);
				
				SaveableObject obj = _streamPrefabs[prefabIndex].GetNext(null) as SaveableObject;
				obj.DeserializeData(_reader, dataLength, _streamLocation);
				_objects.Add(obj);
			}
		}

		_streamProgress = end;
		// The finishing steps below run once, on the call that reaches _prefabCount; later calls
		// return at the equality check.
		if (_streamProgress < _prefabCount)
			return;

		for (int i = 0; i < _objects.count; i++)
			_objects[i].OnDeserialized(_objects);
		
		for (int i = 0; i < _streamPrefabs.Length; i++)
			if (_streamPrefabs[i] != null) _streamPrefabs[i].recycler.FreeActiveObjects();
		
		_water.position = _streamLocation.MultiplyPoint(new Vector3(0, _waterHeight, 0));
		_waterBackground.position = _streamLocation.MultiplyPoint(new Vector3(0, _waterBackgroundHeight, 0));
	}

	/// <summary>
	/// Reads three object lists in turn from one buffer, one per parallax layer, parenting each
	/// pooled object under its layer. All layers center on location's origin, and objects use the
	/// identity transform with version 0 layout.
	/// </summary>
	protected void LoadBackgroundFromData(byte[] data, Matrix4x4 location, SaveableObject[] prefabs)
	{
		_bgReader.bytes = data;

		Vector3 center = location.MultiplyPoint(Vector3.zero);
		_bgLevel0.center = center;
		_bgLevel1.center = center;
		_bgLevel2.center = center;

		ReadPrefabList(_bgReader, prefabs, Matrix4x4.identity, 0, _bgLevel0.transform);
		ReadPrefabList(_bgReader, prefabs, Matrix4x4.identity, 0, _bgLevel1.transform);
		ReadPrefabList(_bgReader, prefabs, Matrix4x4.identity, 0, _bgLevel2.transform);
	}

	/// <summary>
	/// Tells every loaded object the start index, then rewinds the level buffer and walks the start
	/// records to the chosen one.
	/// </summary>
	public void LoadStartData(int index)
	{
		for (int i = 0; i < _objects.count; i++)
			_objects[i].OnLevelStarted(index);
		
		_reader.Seek(0, SeekOrigin.Begin);

		_playerPath.Clear();

		_reader.ReadByte(); // levelVersion
		
		int count = _reader.ReadByte();
		// An index past the end selects the last record; a negative one selects the first.
		index = Mathf.Clamp(index, 0, count-1);
		for (int i = 0; i < count; i++)
		{
			if (i == index)
			{
				_playerStartHeight = _reader.ReadByte(); // start height

				int pathCount = _reader.ReadByte();
				for (int j = 0; j < pathCount; j++)
				{
					PlayerPathPoint pathPoint;
					pathPoint.action = _reader.ReadByte();
					// The float is shifted by the tower's half width and divided by 10; with
					// levelWidth_Half 10, a stored -5 gives 0.5.
					pathPoint.position = (_reader.ReadSingle() + LevelReader.currentTower.levelWidth_Half) / 10f;

					_playerPath.Add(pathPoint);
				}

				return;
			}

			_reader.ReadByte(); // background index
			int startCount = _reader.ReadByte() * 5;
			_reader.Seek(startCount, SeekOrigin.Current);
		}
	}
	
	/// <summary>
	/// Returns the end at or just below the given height, allowing up to 0.5 above it, or -1 if
	/// none qualifies. Example: end heights 2 and 8 with height 7.8 give distances 5.8 and -0.2, so
	/// index 1 wins; height 1 gives -1.
	/// </summary>
	public int DetermineEndIndex(float height)
	{
		int index = -1;
		float closestDistance = float.MaxValue;
		
		for (int i = 0; i < _endHeights.count; i++)
		{
			float distance = height - _endHeights[i];

			// The -0.5 is a buffer, because the _endHeights list has a height of below 0 after being transformed    
			if (distance > -0.5f && distance < closestDistance)
			{
				index = i;
				closestDistance = distance;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Only drops the references and stops streaming; the objects are freed through the prefabs'
	/// recyclers, as LevelReader.RestartTower does.
	/// </summary>
	public void Restart()
	{
		streaming = false;
		_objects.Clear();
	}
	
	public void EndLevel()
	{
		for (int i = 0; i < _objects.count; i++)
			_objects[i].OnLevelFinished();
	}
	
	/// <summary>
	/// Each record is a ushort prefab index, a length byte passed to DeserializeData, two unread
	/// bytes when the version is 1, and a ushort payload size used only for skipping.
	/// </summary>
	protected void ReadPrefabList(ByteReader reader, SaveableObject[] prefabs, Matrix4x4 location, byte levelVersion, Transform parent = null)
	{
		int count = reader.ReadUInt16();
		
		for (int i = 0; i < count; i++)
		{
			ushort prefabIndex = reader.ReadUInt16();
			byte dataLength = reader.ReadByte();
			if (levelVersion == 1)
			{
				// This data is not used.
				reader.ReadByte();
				reader.ReadByte();
			}
			ushort actualLength = reader.ReadUInt16();
			
			if (prefabIndex >= prefabs.Length || prefabs[prefabIndex] == null)
			{
				Debug.LogWarning("Unindexed prefab: " + prefabIndex);
				reader.Seek(actualLength, SeekOrigin.Current);
			}
			else
			{
				SaveableObject obj = prefabs[prefabIndex].GetNext(parent) as SaveableObject;
				
				obj.DeserializeData(reader, dataLength, location);
				_objects.Add(obj);
			}
		}
	}

	protected BlockCollection _blocks;

	protected void CreateWater(Material waterMaterial, Material waterTop)
	{
		// With distortion on, the water is split into four segment objects. Example:
		// bufferedGridWidth 23 gives 22 units, so three segments of 5 and a last one of 7 that
		// takes the remainder.
		int sections = 4;

		int width = (LevelReader.currentTower.bufferedGridWidth - 1) / sections;
		int lastWidth = LevelReader.currentTower.bufferedGridWidth - 1 - (width * (sections - 1));

		GameObject  go = new GameObject("_water");
		_water = go.transform;

		if (AdventureBeaksQuality.waterDistortion)
		{
			for (int i = 0; i < sections; i++)
			{
				int w = i < sections-1 ? width : lastWidth;
				// Places segments side by side; with bufferedGridWidth 23, segment 0 (width 5)
				// centers at -8 and segment 3 (width 7) at 8.
				Vector3 center = new Vector3(width*i + w * 0.5f - LevelReader.currentTower.bufferedGridWidth * 0.5f + 1, 0, 0);

				CreateWaterSegment(waterMaterial, waterTop, w, center);
			}
		}
		else
		{
			CreateWaterSimple(waterMaterial, waterTop);
		}

		CreateWaterBackground();
	}

	protected void CreateWaterSegment(Material waterMaterial, Material waterTop, int width, Vector3 center)
	{
		// The body is a (width+1) by (height+1) vertex grid with row y at depth -(y+1), so it
		// starts one unit below the surface strip, on that strip's bottom edge.
		int height = LevelReader.currentTower.gridHeight + LevelReader.currentTower.gridHeightBuffer - 1;

		// First setup the water body
		Vector3[] vertices = new Vector3[(width+1) * (height+1)];
		int[] triangles = new int[width * height * 2 * 3];

		for (int x = 0; x <= width; x++)
		{
			for (int y = 0; y <= height; y++)
			{
				int i = x + (y * (width+1));
				
				vertices[i] = new Vector3(x - width * 0.5f, -(y+1), 0) + center;
			}
		}
		
		int w = width+1;
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				// Each quad owns six triangle indices, so quad (x, y) starts at (x + y * width) *
				// 6, while vertex indices use a row stride of width+1.
				int origin = (x + (y * width)) * 2 * 3;
				
				int p1 = x + (y * w);	int p2 = (x+1) + (y * w);
				int p3 = x + ((y+1) * w);	int p4 = (x+1) + ((y+1) * w);
				
				triangles[origin + 0] = p1;	triangles[origin + 1] = p2;	triangles[origin + 2] = p3;
				triangles[origin + 3] = p2;	triangles[origin + 4] = p4;	triangles[origin + 5] = p3;
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;

		// Next, setup the top of the water
		vertices = new Vector3[(width+1) * 2];
		triangles = new int[width * 2 * 3];
		Vector2[] uv = new Vector2[vertices.Length];

		w = width + 1;
		for (int i = 0; i <= width; i++)
		{
			vertices[i] = new Vector3(i - width * 0.5f, 0, 0) + center;
			vertices[i + w] = new Vector3(i - width * 0.5f, -1, 0) + center;
			
			// U equals the column index, growing by 1 per column; v is 1 on the top row and 0 on
			// the bottom.
			uv[i] = new Vector2(i, 1);
			uv[i + w] = new Vector2(i, 0);
		}
		
		for (int i = 0; i < width; i++)
		{
			int origin = i * 2 * 3;
			
			int p1 = i;	int p2 = i + 1;
			int p3 = i + w;	int p4 = i + 1 + w;
			
			triangles[origin + 0] = p1;	triangles[origin + 1] = p2;	triangles[origin + 2] = p3;
			triangles[origin + 3] = p2;	triangles[origin + 4] = p4;	triangles[origin + 5] = p3;
		}
		
		Mesh surfaceMesh = new Mesh();
		surfaceMesh.vertices = vertices;
		surfaceMesh.triangles = triangles;
		surfaceMesh.uv = uv;
		
		// Finally, combine the two meshes, so that we can use MaterialPropertyBlocks without hassle
		CombineInstance[] combine = new CombineInstance[2];
		combine[0].mesh = mesh;
		combine[0].subMeshIndex = 0;
		combine[0].transform = Matrix4x4.identity;
		
		combine[1].mesh = surfaceMesh;
		combine[1].subMeshIndex = 0;
		combine[1].transform = Matrix4x4.identity;
		
		Mesh finalMesh = new Mesh();
		// mergeSubMeshes false keeps body and surface as two submeshes, matching waterMaterial and
		// waterTop in the materials array order; useMatrices false ignores the identity
		// transforms.
		finalMesh.CombineMeshes(combine, false, false);
		
		GameObject g = new GameObject("_segment");
		MeshFilter mf = g.AddComponent<MeshFilter>();
		mf.sharedMesh = finalMesh;
		
		MeshRenderer mr = g.AddComponent<MeshRenderer>();
		mr.sharedMaterials = new Material[] {waterMaterial, waterTop};
		g.layer = 4;
		g.transform.parent = _water;
	}

	protected void CreateWaterSimple(Material waterMaterial, Material waterTop)
	{
		// With distortion off, the body is one fan instead of a grid: width+1 top vertices at
		// depth -1 plus two bottom corners at -height and z 3.
		int width = LevelReader.currentTower.bufferedGridWidth - 1;
		int height = LevelReader.currentTower.gridHeight + LevelReader.currentTower.gridHeightBuffer - 1;

		// First set up the main water block
		Vector3[] vertices = new Vector3[width + 3];
		int[] triangles = new int[(width+1) * 3];

		for (int x = 0; x <= width; x++)
		{
			vertices[x] = new Vector3(x - width * 0.5f, -1, 0);
		}
		vertices[vertices.Length - 2] = new Vector3(-width * 0.5f, -height, 3);
		vertices[vertices.Length - 1] = new Vector3(width * 0.5f, -height, 3);

		for (int i = 0; i <= width; i++)
		{
			int origin = i * 3;
			// Every triangle shares the bottom-left corner; the last joins the rightmost top
			// vertex to the bottom-right corner, closing the shape. Example: width 22 gives 25
			// vertices and 23 triangles.
			int nextIndex = i < width ? i + 1 : vertices.Length - 1;
			triangles[origin] = i; triangles[origin + 1] = nextIndex; triangles[origin + 2] = vertices.Length - 2;
			
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		
		// Next set up the top of the water
		vertices = new Vector3[(width+1) * 2];
		triangles = new int[width * 2 * 3];
		Vector2[] uv = new Vector2[vertices.Length];
		
		int w = width + 1;
		for (int i = 0; i <= width; i++)
		{
			vertices[i] = new Vector3(i - width * 0.5f, 0, 0);
			vertices[i + w] = new Vector3(i - width * 0.5f, -1, 0);
			
			uv[i] = new Vector2(i, 1);
			uv[i + w] = new Vector2(i, 0);
		}
		

		for (int i = 0; i < width; i++)
		{
			int origin = i * 2 * 3;
			
			int p1 = i;	int p2 = i + 1;
			int p3 = i + w;	int p4 = i + 1 + w;
			
			triangles[origin + 0] = p1;	triangles[origin + 1] = p2;	triangles[origin + 2] = p3;
			triangles[origin + 3] = p2;	triangles[origin + 4] = p4;	triangles[origin + 5] = p3;
		}

		Mesh surfaceMesh = new Mesh();
		surfaceMesh.vertices = vertices;
		surfaceMesh.triangles = triangles;
		surfaceMesh.uv = uv;

		// Finally, combine the two meshes, so that we can use MaterialPropertyBlocks without hassle
		CombineInstance[] combine = new CombineInstance[2];
		combine[0].mesh = mesh;
		combine[0].subMeshIndex = 0;
		combine[0].transform = Matrix4x4.identity;
		
		combine[1].mesh = surfaceMesh;
		combine[1].subMeshIndex = 0;
		combine[1].transform = Matrix4x4.identity;
		
		Mesh finalMesh = new Mesh();
		finalMesh.CombineMeshes(combine, false, false);

		GameObject g = _water.gameObject;
		MeshFilter mf = g.AddComponent<MeshFilter>();
		mf.sharedMesh = finalMesh;
		
		MeshRenderer mr = g.AddComponent<MeshRenderer>();
		mr.sharedMaterials = new Material[] {waterMaterial, waterTop};
		g.layer = 4;
	}

	/// <summary>
	/// The background is a surface strip whose alpha fades from 1 at the top to 0 one unit down,
	/// plus a fan to two bottom corners at the buffered grid height, all at z 3.
	/// </summary>
	protected void CreateWaterBackground()
	{
		int width = LevelReader.currentTower.bufferedGridWidth;
		int height = LevelReader.currentTower.bufferedGridHeight;
		
		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[(width+1) * 2 + 2];
		int[] triangles = new int[width * 2 * 3 + (width+1) * 3];
		Vector2[] uv = new Vector2[vertices.Length];
		Color[] colors = new Color[vertices.Length];
		
		// Surface
		for (int x = 0; x <= width; x++)
		{
			vertices[x] = new Vector3(x - width * 0.5f, 0, 3);
			vertices[x + width+1] = new Vector3(x - width * 0.5f, -1, 3);

			colors[x] = new Color(0.25f, 0.5f, 0.75f, 1);
			colors[x + width+1] = new Color(0.25f, 0.5f, 0.75f, 0f);

			uv[x] = new Vector2((float)x / (float)width, 1f);
			uv[x + width+1] = new Vector2((float)x / (float)width, 1f);
		}

		// Background extend
		vertices[vertices.Length-2] = new Vector3(-width * 0.5f, -height, 3);
		vertices[vertices.Length-1] = new Vector3(width * 0.5f, -height, 3);

		colors[vertices.Length-2] = new Color(0.25f, 0.5f, 0.75f, 0f);
		colors[vertices.Length-1] = new Color(0.25f, 0.5f, 0.75f, 0f);

		uv[vertices.Length-2] = new Vector2(0, 0f);
		uv[vertices.Length-1] = new Vector2(1f, 0f);

		// Fill triangles
		for (int i = 0; i < width; i++)
		{
			int o = i * 6;
			
			triangles[o] = i;
			triangles[o + 1] = i + 1;
			triangles[o + 2] = i + 1 + width;
			
			triangles[o + 3] = i + 1 + width;
			triangles[o + 4] = i+1;
			triangles[o + 5] = i + 1 + width + 1;
		}

		// Background extend triangles
		for (int i = 0; i <= width; i++)
		{
			// Fan triangles start after the width * 6 strip indices and hang from the strip's
			// lower row (indices width+1 onward), sharing the bottom-left corner as in
			// CreateWaterSimple.
			int origin = width * 2 * 3 + i * 3;
			int nextIndex = i < width ? width + 1 + i + 1 : vertices.Length-1;
			triangles[origin] = width + 1 + i;
			triangles[origin + 1] = nextIndex;
			triangles[origin + 2] = vertices.Length - 2;
			
		}

		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		mesh.colors = colors;

		Texture2D mask = Resources.Load("BackgroundTextures/arctic_water_background") as Texture2D;
		Texture2D parallax = Resources.Load("BackgroundTextures/arctic_water_background_overlay") as Texture2D;
		Material waterBackMat = new Material(Shader.Find("Unlit/Water_Background"));
		waterBackMat.SetTexture("_MainTex", mask);
		// Both textures are scaled horizontally by the main camera's aspect ratio, so Camera.main
		// must exist when the level is built.
		waterBackMat.SetTextureScale("_MainTex", new Vector2(Camera.main.aspect, 1));
		waterBackMat.SetTexture("_Parallax", parallax);
		waterBackMat.SetTextureScale("_Parallax", new Vector2(Camera.main.aspect, 1));

		GameObject go = new GameObject("_bgplane");
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = waterBackMat;
		go.AddComponent<_TEMP_ParallaxMaterialScroll>();
		go.layer = 30;

		_waterBackground = go.transform;
	}
}
