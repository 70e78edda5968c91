/*
 * Sends this camera's output to a screen-sized render texture instead of the screen.
 */
using UnityEngine;

public class _TEMP_RenderTexture : MonoBehaviour {
	
	protected RenderTexture _tmp;
	
	private void Awake(){
		_tmp = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		camera.targetTexture = _tmp;
	}
}
