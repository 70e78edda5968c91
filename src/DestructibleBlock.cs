using UnityEngine;

/// <summary>
/// One tile of a DestructiblePlatform: a pooled mesh placed under the platform, moved under one of
/// the falling pieces when the platform breaks.
/// </summary>
public class DestructibleBlock : RecycleableObject
{
	protected MeshFilter _filter;

	protected override void Awake()
	{
		base.Awake();
		_filter = GetComponent<MeshFilter>();
	}

	public void SetMesh(Mesh mesh)
	{
		_filter.sharedMesh = mesh;
	}

	/// <summary>
	/// The block keeps its place in the world under its new parent.
	/// </summary>
	public void SetParent(Transform parent)
	{
		_transform.parent = parent;
	}
}
