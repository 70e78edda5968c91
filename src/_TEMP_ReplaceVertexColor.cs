/*
 * Makes this camera draw every object with an unlit vertex-colour shader.
 */
using UnityEngine;

public class _TEMP_ReplaceVertexColor : MonoBehaviour {

	private void Awake(){
		camera.SetReplacementShader(Shader.Find("Unlit/VertexColor"), string.Empty);
	}
	
}
