using UnityEngine;

/// <summary>
/// The drop shadow mesh and material added under blocks that cast a shadow.
/// </summary>
[System.Serializable]
public class Shadow
{
	public Mesh mesh;
	public Material material;
}
