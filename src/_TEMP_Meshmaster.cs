/*
 * Gives this object a black quad matching the main camera's view at depth 10, and moves a light
 * transform to the mouse position every frame.
 */
using UnityEngine;

public class _TEMP_Meshmaster : MonoBehaviour {
	
	public Transform lightTransform;
	
	protected Vector3[] _lightVerts;
	protected Mesh _mesh;
	
	private void Awake(){
		MeshFilter f = GetComponent<MeshFilter>();
		f.sharedMesh = CreateScreenBox();
	}
	
	private void Update(){
		Vector3 ptW = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		ptW.z = 0.0f;
		lightTransform.position = ptW;
	}
	
	protected Mesh CreateScreenBox(){
		
		// The viewport corners are converted to camera-local space and z is dropped, giving the
		// quad's bottom-left and top-right x and y.
		Vector2 ptWMin = Camera.main.transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 10.0f)));
		Vector2 ptWMax = Camera.main.transform.InverseTransformPoint(Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 10.0f)));
		// Vertices run top-left, top-right, bottom-left, bottom-right, and triangles 0-1-2 and
		// 1-3-2 split the quad along that diagonal.
		Mesh t = new Mesh(){
			vertices = new Vector3[]{
				new Vector3(ptWMin.x, ptWMax.y, 0.0f),
				new Vector3(ptWMax.x, ptWMax.y, 0.0f),
				new Vector3(ptWMin.x, ptWMin.y, 0.0f),
				new Vector3(ptWMax.x, ptWMin.y, 0.0f),
			},
			triangles = new int[]{
				0, 1, 2, 1, 3, 2
			},
			colors = new Color[]{
				new Color(0.0f, 0.0f, 0.0f, 1.0f),
				new Color(0.0f, 0.0f, 0.0f, 1.0f),
				new Color(0.0f, 0.0f, 0.0f, 1.0f),
				new Color(0.0f, 0.0f, 0.0f, 1.0f),
			},
		};
		return t;
	}
}
