/*
 * Lends sceneCamera a screen-sized temporary render texture; Activate returns null while one is
 * already held, and Deactivate releases it and hides the camera.
 */
using UnityEngine;

public class UIMenuScene : MonoBehaviour
{
	public Camera sceneCamera;
	protected RenderTexture target;
	
	public RenderTexture Activate()
	{
		if (target != null) {
			return null;
		}
		
		target = RenderTexture.GetTemporary(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		sceneCamera.gameObject.SetActive(true);
		sceneCamera.targetTexture = target;
		
		return target;
	}
	
	public void Deactivate()
	{
		RenderTexture.ReleaseTemporary(target);
		target = null;
		sceneCamera.gameObject.SetActive(false);
	}
}
