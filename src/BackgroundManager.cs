/*
 * Builds a full-screen background quad with a parallax material and parents it to the main camera,
 * half a unit inside the far clip plane.
 */
using UnityEngine;

public class BackgroundManager 
{
	public static void CreateBackground(Texture2D bgTex, Texture2D bgPar)
	{
		//calc local points from main camera's POV
		//do with inverse transform
		Vector2 v0 = Camera.main.transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 10)));
		// The viewport corners at depth 10, in camera space, give the quad's x and y extents;
		// their z is dropped in favour of the z below.
		Vector2 v1 = Camera.main.transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 10)));
		float z = Camera.main.farClipPlane - 0.5f;
	     
		Mesh m = new Mesh();
		m.vertices = new Vector3[]{
			new Vector3(v0.x, v1.y, z),
			new Vector3(v1.x, v1.y, z),
			new Vector3(v0.x, v0.y, z),
			new Vector3(v1.x, v0.y, z)
		};
		// Vertices run top-left, top-right, bottom-left, bottom-right, and the two triangles share
		// the edge between vertices 1 and 2.
		m.triangles = new int[]{0, 1, 2, 1, 3, 2};
		m.uv = new Vector2[]{new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0)};
		
		Material mat = new Material(Shader.Find("Unlit/Parallax"));
		mat.SetTexture("_MainTex", bgTex);
		// Tiling by the aspect ratio keeps a square texture square across the screen; for example,
		// at 16:9 it repeats about 1.78 times.
		mat.SetTextureScale("_MainTex", new Vector2(Camera.main.aspect, 1));
		
		mat.SetTexture("_Parallax", bgPar);
		mat.SetTextureScale("_Parallax", new Vector2(Camera.main.aspect, 1));
		
		GameObject go = new GameObject("_bgplane");
		go.AddComponent<MeshFilter>().sharedMesh = m;
		go.AddComponent<MeshRenderer>().sharedMaterial = mat;
		go.AddComponent<_TEMP_ParallaxMaterialScroll>();
		
		go.transform.parent = Camera.main.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.layer = 30;
	}

	public const string backgroundTexturesPath = "BackgroundTextures/";
}
