/*
 * Treasure that looks like the tower's next artifact piece, using the collected-piece count as its
 * index; a null piece leaves the mesh and material unchanged.
 */
using UnityEngine;

public class ArtifactTreasure : Treasure 
{
	protected MeshFilter _filter;
	protected MeshRenderer _renderer;
	protected TreasureChest _chest;
	
	public ArtifactPieceData piece { get; protected set; }
	
	void Awake()
	{
		_filter = GetComponent<MeshFilter>();
		_renderer = GetComponent<MeshRenderer>();
		
		piece = GameState.currentTower.GetArtifactPiece(GameState.currentTower.collectedArtifactPieces);
		
		if(piece.isNull)
			return;
		
		_filter.sharedMesh = piece.mesh;
		_renderer.sharedMaterial = piece.material;
	}
}
