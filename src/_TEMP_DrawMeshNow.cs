/*
 * Draws a mesh by hand into a screen-sized render texture just before this camera renders, and
 * shows that texture on another renderer's material.
 */
using UnityEngine;

public class _TEMP_DrawMeshNow : MonoBehaviour {
	
	public Mesh testMesh;
	public Material testMaterial;
	public Renderer displayRenderer;
	
	public Vector3 pos;
	public Vector3 rot;
	
	protected RenderTexture target;

	private void Start(){
		target = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		displayRenderer.material.mainTexture = target;
	}

	private void OnPreRender(){
		RenderTexture.active = target;
		Graphics.SetRenderTarget(target);
		GL.Clear(true, true, Color.black);
		
		testMaterial.SetPass(0);
		
		Graphics.DrawMeshNow(testMesh, Vector3.zero, Quaternion.identity);
		
		// Resetting the render target sends the camera's own rendering back to its usual target.
		Graphics.SetRenderTarget(null);
		RenderTexture.active = null;
	}
}
