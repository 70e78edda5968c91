/*
 * Renders a screen-covering grid of unit cubes from its own orthographic camera and turns them
 * about the vertical axis to pass from one image to another. Awake builds a single mesh that holds
 * every cube's faces in two vertex blocks, front then side, and keeps a copy of its vertices in
 * _meshVerts. SetCubeRotation rewrites one cube's sixteen vertices in that copy. Each frame, the
 * DoWipe or DoTransition coroutine writes the whole copy back to the mesh. StartWipe and
 * StartTransition enable the camera and start their coroutine, and DoTransition disables the
 * camera again when it ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CubeTransition : MonoBehaviour
{
	/// <summary>
	/// Per-cube timing, on the 0..1 progress scale of a DoTransition run, plus the cube's final
	/// angle in degrees about Y.
	/// </summary>
	protected struct TransitionCube
	{
		public float startTime;
		public float endTime;
		
		public float rotation;
	}
	
	protected Camera _camera;
	/// <summary>
	/// One entry per grid cell, indexed x + _columns * y, the same index that CreateSide and
	/// SetCubeRotation use.
	/// </summary>
	protected TransitionCube[] _cubes;
	protected float _cubeSize;
	protected int _rows;
	protected int _columns;
	/// <summary>
	/// Working copy of the combined mesh vertices: 8 per cube in the front block, then 8 per cube
	/// in the side block.
	/// </summary>
	protected Vector3[] _meshVerts;
	/// <summary>
	/// Eight-vertex templates of one cube centred on the origin; SetCubeRotation transforms them
	/// into place.
	/// </summary>
	protected Vector3[] _frontVerts;
	protected Vector3[] _sideVerts;
	protected Material _frontMaterial;
	protected Material _sideMaterial;
	protected Quaternion _startingRotation;
	protected Quaternion _endingRotation;
	protected MeshFilter _filter;
	/// <summary>
	/// One wipe duration per row, refilled each time DoWipe starts.
	/// </summary>
	protected float[] _durations;
	
	/// <summary>
	/// Awake runs during AddComponent, so the returned transition is fully built. Depth 5 with
	/// depth-only clearing draws it over cameras of lower depth.
	/// </summary>
	public static CubeTransition Create()
	{
		GameObject camObj = new GameObject("_cubeTransitionCam");
		Camera cam = camObj.AddComponent<Camera>();
		cam.isOrthoGraphic = true;
		cam.nearClipPlane = 0;
		cam.farClipPlane = 10;
		cam.transform.position = new Vector3(1000, 1000, 1000);
		cam.depth = 5;
		cam.clearFlags = CameraClearFlags.Depth;
		
		CubeTransition transition = camObj.AddComponent<CubeTransition>();
		return transition;
	}
	
	private void Awake()
	{
		_camera = camera;
        
        // Size 4.5 is used for 4:3 and 16:9 screens, 4 for anything else. With unit cubes this
        // sets the grid: 4.5 gives ceil(9) = 9 rows, and at 16:9 about 16 columns.
        if(Mathf.Approximately(_camera.aspect, 1.33333333f)) _camera.orthographicSize = 4.5f;
        else if(Mathf.Approximately(_camera.aspect, 1.777777778f)) _camera.orthographicSize = 4.5f;
        else _camera.orthographicSize = 4f;
        
		_cubeSize = 1;
		
		// Rows round up so the grid covers the full height, while columns round down.
		_rows = Mathf.CeilToInt(_camera.orthographicSize * 2 / _cubeSize);
		_columns = Mathf.FloorToInt(_camera.orthographicSize * _camera.aspect * 2 / _cubeSize);
		
		// The front template has faces at -Z and +Z. The side template is the same pair turned
		// -90° about Y, which puts them at +X and -X.
		_frontVerts = CreatePlaneVerts(Matrix4x4.identity);
		_sideVerts = CreatePlaneVerts(Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(-90, Vector3.up), Vector3.one));
		
		_startingRotation = Quaternion.identity;
		// Turning a cube 90° about Y brings its +X side face round to the camera.
		_endingRotation = Quaternion.AngleAxis(90, Vector3.up);
		
		_cubes = new TransitionCube[_rows * _columns];
		for(int i = 0; i < _cubes.Length; i++)
		{
			_cubes[i] = new TransitionCube();
			// Each cube starts within the first 40% of a run and finishes within the last 40%.
			_cubes[i].startTime = UnityEngine.Random.Range(0f, 0.4f);
			_cubes[i].endTime = UnityEngine.Random.Range(0.6f, 1f);
			// Random.Range(0, 2) returns 0 or 1, so the final angle is 90 or 270, and either one
			// ends with a side face forward.
			_cubes[i].rotation = 90 + 180 * UnityEngine.Random.Range(0,2);
		}
		
		CombineInstance front = new CombineInstance();
		front.mesh = CreateSide(_frontVerts);
		front.subMeshIndex = 0;
		front.transform = Matrix4x4.identity;
		
		CombineInstance side = new CombineInstance();
		side.mesh = CreateSide(_sideVerts);
		side.subMeshIndex = 0;
		side.transform = Matrix4x4.identity;
		
		Mesh mesh = new Mesh();
		// Because mergeSubMeshes is false, front becomes submesh 0 and side becomes submesh 1,
		// matching the material order below. Because useMatrices is false, every cube stays
		// stacked at the origin until ResetRotations places it.
		mesh.CombineMeshes(new CombineInstance[]{front, side}, false, false);
		
		// mesh.vertices returns a copy, so any edits must be written back through
		// sharedMesh.vertices.
		_meshVerts = mesh.vertices;
		
		Shader frontShader = Shader.Find("Unlit/DepthColor");
		Shader sideShader = Shader.Find("Transparent/DepthColor");
		
		_frontMaterial = new Material(frontShader);
		_sideMaterial = new Material(sideShader);
		
		_frontMaterial.SetColor("_Color1", Color.white);
		_frontMaterial.SetColor("_Color2", Color.black);
		
		_sideMaterial.SetColor("_Color1", new Color(0,0,0,0));
		_sideMaterial.SetColor("_Color2", Color.black);
		
		_frontMaterial.SetVector("_DepthLimits", new Vector4(0.48f,0.52f,0,0));
		_sideMaterial.SetVector("_DepthLimits", new Vector4(0.48f,0.52f,0,0));
		
		GameObject obj = new GameObject("_mesh");
		obj.transform.parent = transform;
		// Half the far clip distance puts the cubes at z = 5, inside the 0..10 clip range.
		obj.transform.localPosition = new Vector3(0,0,_camera.farClipPlane * 0.5f);
		MeshRenderer rend = obj.AddComponent<MeshRenderer>();
		rend.sharedMaterials = new Material[]{_frontMaterial, _sideMaterial};
		MeshFilter filter = obj.AddComponent<MeshFilter>();
		filter.sharedMesh = mesh;
		_filter = filter;
		
		// Needs _filter, so this call must come after the mesh setup.
		ResetRotations();
		
		_durations = new float[_rows];
		
		_camera.enabled = false;
	}
	
	/// <summary>
	/// The start image goes on the front faces and the end image on the side faces.
	/// </summary>
	public void StartWipe(Texture start, Texture end, float minDuration, float maxDuration)
	{
		_frontMaterial.SetTexture("_MainTex", start);
		_sideMaterial.SetTexture("_MainTex", end);
		_frontMaterial.SetTextureOffset("_MainTex", Vector2.zero);
		_sideMaterial.SetTextureOffset("_MainTex", Vector2.zero);
		
		_camera.enabled = true;
		StartCoroutine(DoWipe(minDuration, maxDuration));
	}
	
	/// <summary>
	/// Only the front colour changes here. The callback runs after the camera has been turned off.
	/// </summary>
	public void StartTransition(Color color, float duration, Action callback)
	{
		_frontMaterial.SetColor("_Color1", color);
		
		_camera.enabled = true;
		StartCoroutine(DoTransition(duration, callback));
	}
	
	protected IEnumerator DoWipe(float minDuration, float maxDuration)
	{
		int cols = _columns - 1;
		
		for(int i = 0; i < _durations.Length; i++) _durations[i] = UnityEngine.Random.Range(minDuration, maxDuration);
		
		// Runs for maxDuration seconds, which covers even the slowest row.
		for(float t = 0; t < maxDuration; t += Time.deltaTime)
		{
			for(int y = 0; y < _durations.Length; y++)
			{
				float nT = t / _durations[y];
				
				float c = nT * _columns;
				// x is the column the sweep has reached and cT is the progress across that column.
				// Past the end, x clamps to cols and cT grows beyond 1, which Lerp clamps. Example
				// with 16 columns, a 2 s row duration and t = 0.5: nT is 0.25, c is 4, x is 4 and
				// cT is 0.
				int x = Mathf.Clamp(Mathf.FloorToInt(c), 0, cols);
				float cT = c - x;
				
				// The column is mirrored so the sweep runs right to left. In the example, column
				// 11 starts turning and column 12, already passed, is set to the end rotation.
				x = cols - x;
				SetCubeRotation(x, y, Quaternion.Lerp(_startingRotation, _endingRotation, cT));
				if(x < cols)
					SetCubeRotation(x + 1, y, _endingRotation);
			}
			
			// Scrolls the start image sideways in step with overall progress.
			_frontMaterial.SetTextureOffset("_MainTex", new Vector2(t / maxDuration, 0));
			_filter.sharedMesh.vertices = _meshVerts;
			
			yield return null;
		}
	}
	
	protected IEnumerator DoTransition(float duration, Action callback)
	{
		ResetRotations();
		
		// t is normalized progress and advances by 1/duration per second. Running slightly past 1
		// lets late frames find t beyond every endTime (which is at most 1), so cubes snap to
		// their final angle.
		for(float t = 0; t <= 1.025f; t += (1 / duration) * Time.deltaTime)
		{
			for(int x = 0; x < _columns; x++)
			{
				for(int y = 0; y < _rows; y++)
				{
					int ind = x + _columns * y;
					// Cubes that have not started yet keep the identity rotation set by
					// ResetRotations.
					if(_cubes[ind].startTime > t) continue;
					
					if(_cubes[ind].endTime < t)
						SetCubeRotation(x, y, Quaternion.AngleAxis(_cubes[ind].rotation, Vector3.up));
					else
					{
						// Progress within this cube's own window. For example, start 0.2, end 0.8
						// and t = 0.5 give 0.5, which is eased to 0.75.
						float nT = (t - _cubes[ind].startTime) / (_cubes[ind].endTime - _cubes[ind].startTime);
						nT = CubedTime(nT);
						
						SetCubeRotation(x, y, Quaternion.AngleAxis(_cubes[ind].rotation * nT, Vector3.up));
					}
				}
			}
			
			_filter.sharedMesh.vertices = _meshVerts;
			
			yield return null;
		}
		
		_camera.enabled = false;
		
		if(callback != null) callback.Invoke();
	}
	
	protected void ResetRotations()
	{
		for(int x = 0; x < _columns; x++)
			for(int y = 0; y < _rows; y++)
				SetCubeRotation(x, y, Quaternion.identity);
		
		_filter.sharedMesh.vertices = _meshVerts;
	}
	
	/// <summary>
	/// Eases out with 1 - (1 - n)^2. An input of 0.5 gives 0.75, while 0 and 1 map to themselves.
	/// </summary>
	protected float CubedTime(float nTime)
	{
		float inverse = 1 - nTime;
		return 1 - (inverse * inverse);
	}
	
	protected void SetCubeRotation(int x, int y, Quaternion rotation)
	{
		// Offsets that centre the grid on the camera. With 16 columns the offset is 7.5, so column
		// 0 sits at x = -7.5 and column 15 at 7.5. Rows count downward from the top.
		float halfCubeX = _columns * 0.5f * _cubeSize - _cubeSize * 0.5f;
		float halfCubeY = _rows * 0.5f * _cubeSize - _cubeSize * 0.5f;
		
		Vector3 position = new Vector3(x * _cubeSize - halfCubeX, halfCubeY - y * _cubeSize, 0);
		Matrix4x4 tran = Matrix4x4.TRS(position, rotation, Vector3.one);
		
		// Each cube owns 8 consecutive vertices in each block, in the order CreateSide combined
		// them.
		int ind = (x + _columns * y) * 8;
		_meshVerts[ind] = tran.MultiplyPoint(_frontVerts[0]);
		_meshVerts[ind + 1] = tran.MultiplyPoint(_frontVerts[1]);
		_meshVerts[ind + 2] = tran.MultiplyPoint(_frontVerts[2]);
		_meshVerts[ind + 3] = tran.MultiplyPoint(_frontVerts[3]);
		_meshVerts[ind + 4] = tran.MultiplyPoint(_frontVerts[4]);
		_meshVerts[ind + 5] = tran.MultiplyPoint(_frontVerts[5]);
		_meshVerts[ind + 6] = tran.MultiplyPoint(_frontVerts[6]);
		_meshVerts[ind + 7] = tran.MultiplyPoint(_frontVerts[7]);
		
		// Skips past the whole front block to this cube's side vertices.
		ind += _rows * _columns * 8;
		_meshVerts[ind] = tran.MultiplyPoint(_sideVerts[0]);
		_meshVerts[ind + 1] = tran.MultiplyPoint(_sideVerts[1]);
		_meshVerts[ind + 2] = tran.MultiplyPoint(_sideVerts[2]);
		_meshVerts[ind + 3] = tran.MultiplyPoint(_sideVerts[3]);
		_meshVerts[ind + 4] = tran.MultiplyPoint(_sideVerts[4]);
		_meshVerts[ind + 5] = tran.MultiplyPoint(_sideVerts[5]);
		_meshVerts[ind + 6] = tran.MultiplyPoint(_sideVerts[6]);
		_meshVerts[ind + 7] = tran.MultiplyPoint(_sideVerts[7]);
	}
	
	/// <summary>
	/// Merges one plane pair per cell into a single submesh. The vertex order follows the order of
	/// meshes[], which is why the x + _columns * y index matters elsewhere.
	/// </summary>
	protected Mesh CreateSide(Vector3[] verts)
	{
		CombineInstance[] meshes = new CombineInstance[_rows * _columns];
		
		for(int x = 0; x < _columns; x++)
		{
			for(int y = 0; y < _rows; y++)
			{
				Vector2[] uvs = new Vector2[8];
				
				// Each cube shows its own cell of the texture, with row 0 at the top. For example,
				// with 9 rows, y = 0 gives top 1 and bottom 8/9.
				float left = x / (float)_columns;
				float right = (x + 1) / (float)_columns;
				float top = (_rows - y) / (float)_rows;
				float bottom = (_rows - (y + 1)) / (float)_rows;
				
				uvs[0] = new Vector2(left, top);
				uvs[1] = new Vector2(right, top);
				uvs[2] = new Vector2(left, bottom);
				uvs[3] = new Vector2(right, bottom);
				
				uvs[4] = new Vector2(left, top);
				uvs[5] = new Vector2(right, top);
				uvs[6] = new Vector2(left, bottom);
				uvs[7] = new Vector2(right, bottom);
				
				CombineInstance combine = new CombineInstance();
				combine.mesh = CreatePlane(verts, uvs);
				combine.transform = Matrix4x4.identity;
				combine.subMeshIndex = 0;
				
				meshes[x + _columns * y] = combine;
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.CombineMeshes(meshes, true, true);
		
		return mesh;
	}
	
	protected Mesh CreatePlane(Vector3[] verts, Vector2[] uvs)
	{
        // Two quads, vertices 0-3 and 4-7, each made of two triangles.
        int[] triangles = new int[]{0, 1, 2, 2, 1, 3, 4, 5, 6, 6, 5, 7};
		
		return new Mesh(){ vertices = verts, triangles = triangles, uv = uvs};
	}
	
	protected Vector3[] CreatePlaneVerts(Matrix4x4 tran)
	{
		float halfCube = _cubeSize * 0.5f;
		
		// Applying a 180° turn about Y after tran moves the -Z face to +Z, facing the other way,
		// so the same corner order yields the opposite face.
		Matrix4x4 flippedTran = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(180, Vector3.up), Vector3.one) * tran;
		
		Vector3[] verts = new Vector3[]
		{
			tran.MultiplyPoint(new Vector3(-halfCube, halfCube, -halfCube)),
			tran.MultiplyPoint(new Vector3(halfCube, halfCube, -halfCube)),
			tran.MultiplyPoint(new Vector3(-halfCube, -halfCube, -halfCube)),
			tran.MultiplyPoint(new Vector3(halfCube, -halfCube, -halfCube)),
			
			flippedTran.MultiplyPoint(new Vector3(-halfCube, halfCube, -halfCube)),
			flippedTran.MultiplyPoint(new Vector3( halfCube, halfCube, -halfCube)),
			flippedTran.MultiplyPoint(new Vector3(-halfCube, -halfCube, -halfCube)),
			flippedTran.MultiplyPoint(new Vector3( halfCube, -halfCube, -halfCube))
		};
		
		return verts;
	}
}
