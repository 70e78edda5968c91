/*
 * A draggable powerup that holds a text mesh for its cost.
 */
using UnityEngine;

public class UIPowerup : UIDraggableObject {
	
	public tk2dTextMesh powerupCost;
		
	void Start () {
	}
}
