/*
 * Points the main camera at a render texture the size of the screen at Start, then gives that
 * image to the glass material, to a global shader texture and to the background's first material
 * slot. The texture is destroyed with the component.
 */
using UnityEngine;

public class UIMagnifyingGlass : MonoBehaviour {

	public Camera hudCamera;

	public Camera mainCamera;

	public Renderer glassRenderer;

	public Renderer background;

	protected RenderTexture _backgroundTexture;

	protected Material _backgroundMaterial;

	// Use this for initialization
	void Start () {

		_backgroundTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		_backgroundTexture.filterMode = FilterMode.Bilinear;
		
		mainCamera.targetTexture = _backgroundTexture;

		_backgroundMaterial = new Material(Shader.Find("Unlit/BackgroundTexture"));
		_backgroundMaterial.mainTexture = _backgroundTexture;
		
		glassRenderer.material.SetTexture("_Background", _backgroundTexture);
		Shader.SetGlobalTexture("_MapBackground", _backgroundTexture);
		
		// The shared material array is copied, slot 0 is swapped, and the array is assigned back,
		// because changing the returned array alone does not change the renderer. The renderer
		// needs at least one material slot.
		Material[] backgroundMaterials = background.sharedMaterials;
		backgroundMaterials[0] = _backgroundMaterial;
		background.sharedMaterials = backgroundMaterials;
	}
	
	void OnDestroy () {

		Destroy(_backgroundTexture);
	}
}
