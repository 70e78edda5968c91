using UnityEngine;

/// <summary>
/// A mesh and material pair for one artifact piece, tagged with its index.
/// </summary>
public struct ArtifactPieceData {
	public int           index;
	public Mesh          mesh;
	public Material      material;

	//  Constructor
	public ArtifactPieceData( int ind, Mesh m, Material mat ) {
		index = ind;
		mesh  = m;
		material = mat;
	}

	//  Check if the mesh is null
	public bool isNull {
		get {
			// Missing either part counts as null, since both are needed to draw the piece.
			return mesh == null || material == null;
		}
	}
}
