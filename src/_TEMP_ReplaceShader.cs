/*
 * Makes this camera draw every object with the given shader; the empty tag means all objects are
 * replaced.
 */
using UnityEngine;

public class _TEMP_ReplaceShader : MonoBehaviour {
	
	public Shader shader;
	
	private void Awake(){
		camera.SetReplacementShader(shader, string.Empty);
	}
	
}
