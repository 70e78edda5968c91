/*
 * Scrolls the main texture of one material on this renderer by scrollRate units per second.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour {
	public Vector2 scrollRate;
	public int materialIndex;
	protected Material _material;
	
	void Awake()
	{
		Renderer r = renderer;

		// Renderer.materials returns per-object instances, so the scrolling does not affect other
		// objects sharing the material.
		_material = r.materials[materialIndex];
	}
	
	void Update()
	{
		_material.mainTextureOffset += scrollRate * Time.deltaTime;
	}
}
