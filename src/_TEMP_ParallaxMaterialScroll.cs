/*
 * Scrolls a shared material's parallax texture with the main camera's x position.
 */
using UnityEngine;

public class _TEMP_ParallaxMaterialScroll : MonoBehaviour {
	
	protected Material _material;
	protected Transform _camera;
	
	private float _width;
	
	private void Awake(){
		_material = renderer.sharedMaterial;
		_camera = Camera.main.transform;
		_width = Camera.main.orthographicSize * 2.0f * Camera.main.aspect;
	}
	
	private void Update(){
		
		// _width is the orthographic view width, so moving one screen width shifts the texture by
		// 0.5; for example, size 5 and aspect 1.6 give 16, and x=8 gives an offset of 0.25.
		_material.SetTextureOffset("_Parallax", new Vector2(_camera.position.x / _width * 0.5f, 0.0f));
		
	}
}
