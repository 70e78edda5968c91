using UnityEngine;

/// <summary>
/// The mesh variants of one block shape; each placed block picks one at random.
/// </summary>
[System.Serializable]
public class DirectionalBlock
{
	public Mesh[] meshes;
}
