/*
 * Draws two red triangles covering the whole orthographic 0 to 1 range into a small render texture
 * once in Start, then replaces this camera's entire output with that texture every frame.
 */
using UnityEngine;

public class _TEMP_GLTest : MonoBehaviour {
	
	protected Material mat;
	
	protected RenderTexture _tex;
	
	private void Start(){
		mat = new Material(Shader.Find("Hidden/VertexColorBlit"));

		_tex = new RenderTexture(166, 40, 0, RenderTextureFormat.RGB565, RenderTextureReadWrite.Default);
		RenderTexture.active = _tex;

		GL.PushMatrix();
		mat.SetPass(0);
		GL.LoadOrtho();

		GL.Begin(GL.TRIANGLES);
		GL.Color(Color.red);
		GL.Vertex3(0.0f, 0.0f, 0.0f);
		GL.Vertex3(1.0f, 1.0f, 0.0f);
		GL.Vertex3(0.0f, 1.0f, 0.0f);
		GL.Vertex3(0.0f, 0.0f, 0.0f);
		GL.Vertex3(1.0f, 0.0f, 0.0f);
		GL.Vertex3(1.0f, 1.0f, 0.0f);
		GL.End();
		GL.PopMatrix();
				
		RenderTexture.active = null;
		
	}
	
	private void OnRenderImage(RenderTexture source, RenderTexture destination){
        // The camera's own image in source is not used.
        Graphics.Blit(_tex, destination);
	}
}
