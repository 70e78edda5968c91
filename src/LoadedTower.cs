/*
 * Loads a tower's binary level file from Resources, builds combined block meshes for every level,
 * and renders a black-on-white overview map of the level geometry; PlayerPathPoint is a small
 * sortable point (an action byte and a position) used elsewhere. The constructor reads one stream
 * strictly in order: header, prefab names, a level count, then for each level four block layers
 * followed by a raw data chunk, and finally lighting bytes. Each LoadedBlockSet consumes its own
 * slice of that shared reader, so the layer order cannot change without breaking the format. Block
 * placements set flag bits in GameState.blockInfoField, and the map is stored in
 * GameState.mapTexture. After loading, only levels 0 and 1 stay active; MoveToLevel slides that
 * two-level window forward, and Exit releases recyclers and clears the shared state.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;


//Represents a point in time on a gameState's path
public struct PlayerPathPoint : IComparable<PlayerPathPoint> {

    public byte action;
    public float position;

    /// <summary>
    /// Orders points by position alone and ignores action; if either position is NaN, every
    /// comparison is false, so it falls through to 0.
    /// </summary>
    public int CompareTo(PlayerPathPoint y) {
        if (this.position == y.position) {
            return 0;
        } else if (this.position < y.position) {
            return -1;
        } else if (this.position > y.position) {
            return 1;
        }
        return 0;
    }

}

//Represents a tower loaded from the level data resources
public class LoadedTower {

	/// <summary>
	/// Indexed in the order the prefab names appear in the file; an entry stays null when the
	/// prefab or its SaveableObject is missing.
	/// </summary>
	public SaveableObject[] prefabs;
	/// <summary>
	/// One raw chunk per level, read after that level's four block layers and not interpreted here.
	/// </summary>
	public byte[][] levelData;
	public byte[] lightingData;

	public string name{get; protected set;}
	public bool tutorial{get; protected set;}
	public int levelCount{get; protected set;}
	public float levelWidth{get{ return tutorial?30f:120f;}}
	public float levelHeight{get{ return tutorial?30f:30f;}}
	public float levelWidth_Half{get{ return tutorial?15f:60f;}}
	public float levelHeight_Half{get{ return tutorial?15f:15f;}}
	public float bufferedLevelWidth{get{ return tutorial?70f:160f;}}
	public float bufferedLevelHeight{get{ return tutorial?50f:50f;}}
	public int gridWidth{get{ return tutorial?31:121;}}
	public int gridHeight{get{ return tutorial?30:30;}}
	/// <summary>
	/// Buffered sizes add the buffers on both sides: 121 + 2*20 = 161 columns and 30 + 2*10 = 50
	/// rows (tutorial: 31 + 40 = 71).
	/// </summary>
	public int bufferedGridWidth{get{ return tutorial?71:161;}}
	public int bufferedGridHeight{get{ return tutorial?50:50;}}
	public int gridWidthBuffer{get{ return 20;}}
	public int gridHeightBuffer{get{ return 10;}}

	/// <summary>
	/// One set per level for each layer, all indexed by level number.
	/// </summary>
	protected LoadedBlockSet[] _midSets;
	protected LoadedBlockSet[] _backgroundSets;
	protected LoadedBlockSet[] _waterSets;
	protected LoadedBlockSet[] _foregroundSets;

	public LoadedTower(){
		TextAsset asset = (TextAsset)Resources.Load("LevelData/"+GameState.currentTower.name, typeof(TextAsset));
		BinaryReader reader = new BinaryReader(new MemoryStream(asset.bytes));

		tutorial = reader.ReadBoolean();

		name = reader.ReadString();
		
		prefabs = new SaveableObject[reader.ReadUInt16()];
		for(int i=0;i<prefabs.Length;i++){
			string prefabName = reader.ReadString();
			GameObject g = Resources.Load("LevelPrefabs/"+prefabName) as GameObject;
			// The bool cast uses Unity's existence test, so a failed load leaves prefabs[i] null
			// rather than throwing.
			if(!(bool)g){
				Debug.Log("Can't find prefab: "+prefabName);
			}else{
				SaveableObject prefab = g.GetComponent<SaveableObject>();
				if(!(bool)prefab){
					Debug.LogWarning("Prefab has no saveable object: "+prefabName);
				}else{
					prefabs[i] = prefab;
					prefabs[i].CreateRecycler(10, true);
				}
			}
		}

		levelCount = reader.ReadByte();
		levelData = new byte[levelCount][];
		
		_midSets = new LoadedBlockSet[levelCount];
		_backgroundSets = new LoadedBlockSet[levelCount];
		_waterSets = new LoadedBlockSet[levelCount];
		_foregroundSets = new LoadedBlockSet[levelCount];

		// A level's block x runs 0..160 starting at column level*160, so the final level's last
		// column is 160*levelCount; hence the +1. With 3 levels that gives 481 columns, and the
		// last index is 480.
		GameState.blockInfoField = new byte[(int)(bufferedLevelWidth)*_midSets.Length+1,(int)bufferedLevelHeight];

		BlockCollection blocks = LevelReader.currentBlocks;
		int w = bufferedGridWidth;
		int h = bufferedGridHeight;
		float lW = bufferedLevelWidth;

		// The four layers must be read in this exact order, because each constructor pulls its
		// records from the same reader.
		for(int i=0;i<levelCount;i++){

			//midground
			_midSets[i] = new LoadedBlockSet(
				reader,"_midBlocks",blocks.midground,blocks.dropShadow,
				i,9,-2f,
				w,h,lW,-1
			);

			//background
			_backgroundSets[i] = new LoadedBlockSet(
				reader,"_backgroundBlocks",blocks.background,blocks.dropShadow,
				i,30,3f,
				w,h,lW,-1
			);

			//water
			_waterSets[i] = new LoadedBlockSet(
				reader,"_waterBlocks",blocks.water,blocks.dropShadow,
				i,4,0f,
				w,h,lW,1,
				true
			);
			
			//foreground
			_foregroundSets[i] = new LoadedBlockSet(
				reader,"_foregroundBlocks",blocks.foreground,blocks.dropShadow,
				i,9,-2.5f,
				w,h,lW,2
			);

			// A ushort length prefix followed by that many bytes.
			ushort l = reader.ReadUInt16();
			byte[] data = reader.ReadBytes(l);

			levelData[i] = data;
		}

		// Runs before any deactivation, so the map camera sees the blocks of every level.
		GenerateLevelMap();

		// Leaves levels 0 and 1 active as the starting window.
		for(int i=2;i<_midSets.Length;i++){
			_midSets[i].Deactivate();
			_backgroundSets[i].Deactivate();
			_waterSets[i].Deactivate();
			_foregroundSets[i].Deactivate();
		}
		
		// Lighting comes last, after all levels, with an int32 length prefix.
		int lightingLen = reader.ReadInt32();
		lightingData = reader.ReadBytes(lightingLen);
		
	}


	//Called when loading in tower to move blocks
	public void MoveToLevel(int level){
		// For level L this hides L-1 and shows L+1, so L and L+1 stay active; moving to 3 hides 2
		// and shows 4. Level 0 is already set up by the constructor. The window only stays correct
		// when levels are visited one at a time in increasing order.
		if(level==0)
			return;

		int l = level - 1;
		
		_midSets[l].Deactivate();
		_backgroundSets[l].Deactivate();
		_waterSets[l].Deactivate();
		_foregroundSets[l].Deactivate();
		
		int n = level + 1;
		
		// On the last level there is no next set, but the previous one has already been hidden.
		if(n>=_midSets.Length)
			return;
		
		_midSets[n].Activate();
		_backgroundSets[n].Activate();
		_waterSets[n].Activate();
		_foregroundSets[n].Activate();
	}

	public void Exit(){
		for(int i=0;i<prefabs.Length;i++){
			// Entries can be null for prefabs that failed to load.
			if(prefabs[i]!=null){
				prefabs[i].DestroyRecycler();
			}
			prefabs[i] = null;
		}
		GameState.blockInfoField = null;
		GameState.mapTexture = null;
	}


  protected void GenerateLevelMap(){

		//Create new camera
		GameObject m = new GameObject("_mapCam");
		// orthographicSize 25 gives a view 50 units tall, and aspect 16 makes it 800 wide. That
		// matches the 800x50 texture, so one pixel covers one world unit; centred at x 340, the
		// view spans x -60 to 740.
		Camera mapCam = m.AddComponent<Camera>();
		mapCam.isOrthoGraphic = true;
		mapCam.orthographicSize = 25f;
		mapCam.aspect = 16;
		// 512 selects layer 9 only, the layer given to the midground and foreground sets and
		// copied onto their segments.
		mapCam.cullingMask = 512;
		mapCam.farClipPlane = 20f;
		// Disabled so it draws only on the explicit Render call below, never each frame.
		mapCam.enabled = false;
		m.transform.position = new Vector3(340 ,0, -10);

		RenderTexture t = new RenderTexture(800,50,16,RenderTextureFormat.ARGB32,RenderTextureReadWrite.Default);
		t.filterMode = FilterMode.Bilinear;
		t.Create();
		mapCam.targetTexture = t;
		// White clears the background, while geometry drawn with the replacement shader comes out
		// black.
		mapCam.backgroundColor = new Color(1,1,1,1);

		//Render the scene
		mapCam.SetReplacementShader(Shader.Find("Hidden/Black"),null);

		mapCam.Render();

		m.SetActive(false);
		UnityEngine.MonoBehaviour.Destroy(m);

		//Capture the render and turn into a texture
		RenderTexture.active = t;
		
		// ReadPixels copies from RenderTexture.active, which is why it is set before and cleared
		// after.
		Texture2D tex = new Texture2D(t.width,t.height,TextureFormat.ARGB32,false);
		tex.ReadPixels(new Rect(0,0,t.width,t.height),0,0);
		tex.Apply();
		
		RenderTexture.active = null;

		UnityEngine.MonoBehaviour.Destroy(t);
		t = null;

		GameState.mapTexture = tex;
	}

	protected class LoadedBlockSet {

		/// <summary>
		/// Each layer is split into two side-by-side mesh strips per level.
		/// </summary>
		public const int horizontalSegments = 2;
		public const int verticalSegments = 1;

		public const int segments = horizontalSegments*verticalSegments;

		protected Transform transform;

		public LoadedBlockSet(BinaryReader reader, string name,
		                      BlockType blockType, Shadow shadow,
		                      int level, int layer, float depth,
		                      int width, int height, float levelWidth, int mask, bool water = false){
			//Load in the data
			GameObject s = new GameObject(name);
			// The layer is copied onto every segment later, so camera culling masks apply to the
			// whole set.
			s.layer = layer;
			transform = s.transform;

			ushort numInstances = reader.ReadUInt16();
			// The file holds a shadow count only when there are instances, so this read must be
			// conditional to stay aligned.
			ushort numShadowInstances = numInstances>0?reader.ReadUInt16():(ushort)0;

			// Returning early still leaves an empty GameObject, so Activate and Deactivate keep
			// working.
			if(numInstances==0){
				return;
			}

			//Calculate the offset of the blocks
			Matrix4x4 offsetMatrix = Matrix4x4.identity;
			// Shifts each level right by level*levelWidth, for example level 2 at x 320 when
			// levelWidth is 160.
			offsetMatrix.SetColumn(3,new Vector4(level*levelWidth,0,0,1));

			s.transform.position = offsetMatrix.MultiplyPoint(new Vector3(0,0,depth));
			// Centres the grid: width 161 gives xOffset 80, so column 0 sits at -80 and column 160
			// at +80. Height 50 gives yOffset 24.5, so row 0 is at the top and rows go downward.
			float xOffset = width*0.5f - 0.5f;
			float yOffset = height*0.5f - 0.5f;

			//Create each block's matrix transform relative to its index
			Matrix4x4 blockMatrix = new Matrix4x4();
			// Identity rotation and scale; only the translation column changes per block.
			blockMatrix.SetColumn(0,Vector3.right);
			blockMatrix.SetColumn(1,Vector3.up);
			blockMatrix.SetColumn(2,Vector3.forward);

			//Instantiate a bunch of meshes
			List<CombineInstance>[] _blockCombines = new List<CombineInstance>[segments];

			List<CombineInstance>[] _shadowCombines =
				numShadowInstances>0?new List<CombineInstance>[segments]:null;

			List<Color>[] _colorCombines = new List<Color>[segments];

			int perSegmentWidth = width/horizontalSegments;
			int perSegmentHeight = height/verticalSegments;

			for(int i=0;i<segments;i++){
				_blockCombines[i] = new List<CombineInstance>(perSegmentWidth*perSegmentHeight);
				_colorCombines[i] = new List<Color>(perSegmentWidth*perSegmentHeight*6);
				if(_shadowCombines!=null){
					_shadowCombines[i] = new List<CombineInstance>(numShadowInstances);
				}
			}
			

			// First column of this level in blockInfoField, e.g. 2*160 = 320.
			int predecrementedLevel = level*(int)levelWidth;

			float colorORatio = 1/255f;

			int shadowIndex = 0;
			for(int i=0;i<numInstances;i++){
				byte x = reader.ReadByte();
				byte y = reader.ReadByte();
				if(x+predecrementedLevel>=GameState.blockInfoField.GetLength(0)){
					Debug.Log(x+predecrementedLevel+": "+GameState.blockInfoField.GetLength(0));
				}
				if(y>=GameState.blockInfoField.GetLength(1)){
					Debug.Log(y+": "+GameState.blockInfoField.GetLength(1));
				}
				// Only water (1) and foreground (2) pass positive masks; the -1 layers mark
				// nothing.
				if(mask>0){
					GameState.blockInfoField[x+predecrementedLevel,y] |= (byte)mask;
				}


				blockMatrix.SetColumn(3,new Vector4(x-xOffset,yOffset-y,0,0));
				byte meshIndex = reader.ReadByte();

				// meshIndex is 1-based, and a random variant of that block is picked.
				int nextIndex = UnityEngine.Random.Range(0,blockType.blocks[meshIndex-1].meshes.Length);
				Mesh mesh = blockType.blocks[meshIndex-1].meshes[nextIndex];
				
				// With perSegmentWidth 80: x 79 goes to segment 0, x 80-159 to segment 1, and x
				// 160 computes 2, which is clamped to 1.
				int hSegment = Mathf.Min(x/perSegmentWidth,horizontalSegments-1);
				int vSegment = Mathf.Min(y/perSegmentHeight,verticalSegments-1);
				int segment = hSegment+vSegment*horizontalSegments;
				
				_blockCombines[segment].Add(new CombineInstance{
					mesh = mesh,
					subMeshIndex = 0,
					transform = blockMatrix
				});
				
				// The overlap byte is read for every block, whatever the layer.
				byte overlap = reader.ReadByte();
				if(!water){
					// Grey with matching alpha on every vertex, e.g. overlap 255 gives 1 and 51
					// gives 0.2.
					float o = overlap*colorORatio;
					Color overlapColor = new Color(o,o,o,o);
					for(int v=0;v<mesh.vertexCount;v++){
						_colorCombines[segment].Add(overlapColor);
					}
				}else{
					// Bit v of overlap makes vertex v transparent black; vertices past the eighth
					// always get white.
					for(int v=0;v<mesh.vertexCount;v++){
						_colorCombines[segment].Add(
							(overlap&(1<<v))==(1<<v)?
							new Color(0,0,0,0):
							Color.white
						);
					}
				}
				
				// The per-block shadow flag exists only when numShadowInstances > 0, and the
				// short-circuit skips the read otherwise.
				if(_shadowCombines!=null && reader.ReadBoolean()){
					_shadowCombines[segment].Add(new CombineInstance{
						mesh = shadow.mesh,
						subMeshIndex = 0,
						transform = blockMatrix
					});
					shadowIndex++;
				}
			}

			// Colours were appended per vertex in the same order as the combine instances, so they
			// line up with the concatenated vertices.
			for(int i=0;i<segments;i++){

				if(_blockCombines[i].Count==0){
					continue;
				}

				// Blocks and shadows are each merged into one mesh, then combined below as two
				// submeshes so each gets its own material.
				if(_shadowCombines!=null && _shadowCombines[i].Count>0){
					CombineInstance blockCombine = new CombineInstance{
							mesh = new Mesh(),
							subMeshIndex = 0,
							transform = Matrix4x4.identity
					};
					blockCombine.mesh.CombineMeshes(_blockCombines[i].ToArray(),true,true);

					// Colours go on the block mesh before the final combine, since vertex counts
					// change afterwards.
					blockCombine.mesh.colors = _colorCombines[i].ToArray();

					CombineInstance shadowCombine = new CombineInstance{
							mesh = new Mesh(),
							subMeshIndex = 0,
							transform = Matrix4x4.identity
					};
					shadowCombine.mesh.CombineMeshes(_shadowCombines[i].ToArray(),true,true);

					_blockCombines[i] = new List<CombineInstance>(2);
					_blockCombines[i].Add(blockCombine);
					_blockCombines[i].Add(shadowCombine);
				}


				//Combine the meshes into a single large mesh
				Mesh combinedMesh = new Mesh();
				
				GameObject segment = new GameObject("_segemnt_"+i);
				segment.transform.parent = transform;
				segment.transform.localPosition = Vector3.zero;
				segment.layer = transform.gameObject.layer;
				MeshRenderer renderer = segment.AddComponent<MeshRenderer>();

				if(_shadowCombines!=null && _shadowCombines[i].Count>0){

					// Keeping submeshes separate leaves blocks in submesh 0 and shadows in submesh
					// 1, matching the material order.
					combinedMesh.CombineMeshes(_blockCombines[i].ToArray(),false,false);

					renderer.sharedMaterials = new Material[]{
						blockType.material, shadow.material
					};
				}else{
					combinedMesh.CombineMeshes(_blockCombines[i].ToArray(),true,true);

					combinedMesh.colors = _colorCombines[i].ToArray();

					renderer.sharedMaterial = blockType.material;
				}

				combinedMesh.normals = null; //Destroy normals for better readup
				combinedMesh.tangents = null; //^
				combinedMesh.RecalculateBounds();
				combinedMesh.Optimize();
				
				MeshFilter filter = segment.AddComponent<MeshFilter>();
				filter.sharedMesh = combinedMesh;

			}

			_blockCombines = null;
			_shadowCombines = null;
		}

		/// <summary>
		/// Toggling the root also toggles every segment child.
		/// </summary>
		public void Activate(){
			transform.gameObject.SetActive(true);
		}
		public void Deactivate(){
			transform.gameObject.SetActive(false);
		}
	}
	
}
