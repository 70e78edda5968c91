/*
 * Displays a menu scene's rendered texture on a full-screen quad and keeps the scene active only
 * while the UI camera is near. On wake it builds a quad the size of the orthographic camera view,
 * using an unlit textured material. Each late update compares the horizontal distance to the
 * camera against one full view width.
 */
using UnityEngine;

public class UISceneDisplay : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Camera uiCamera;
	public UIMenuScene scene;
	
	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _visible;

	protected float _minDistance;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		// These are the half extents of the view. For example, an orthographicSize of 5 and an
		// aspect of 1.5 give 7.5 by 5, which makes a 15 by 10 quad.
		Vector3 c = new Vector3(uiCamera.orthographicSize * uiCamera.aspect, uiCamera.orthographicSize, 0f);
		Vector3[] vertices = new Vector3[]{ new Vector3(-c.x, c.y), new Vector3(c.x, c.y), new Vector3(-c.x, -c.y), new Vector3(c.x, -c.y) };
		
		// Two triangles cover the quad. Vertices run top-left, top-right, bottom-left,
		// bottom-right, matching the uvs.
		int[] triangles = new int[]{ 0, 1, 3, 0, 3, 2 };
		
		Vector2[] uvs = new Vector2[]{ new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(0f, 0f), new Vector2(1f, 0f) };
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		
		gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));

		// Twice the half width is one full view width, so in the example above the scene activates
		// within 15 units.
		_minDistance = c.x * 2f;
	}

	void LateUpdate()
	{
		if(!_visible)
		{
			// Both tests are strict, so at exactly the threshold the current state is kept.
			if(Mathf.Abs(uiCamera.transform.position.x - transform.position.x) < _minDistance)
			{
				_visible = true;
				
				renderer.sharedMaterial.SetTexture("_MainTex", scene.Activate());
			}
		}
		else
		{
			if(Mathf.Abs(uiCamera.transform.position.x - transform.position.x) > _minDistance)
			{
				_visible = false;
				
				// The texture is cleared before the scene is deactivated, so the quad no longer
				// samples the scene's output.
				renderer.sharedMaterial.SetTexture("_MainTex", null);
				scene.Deactivate();
			}
		}
	}
}
