/*
 * Commits the penguin count and cost text meshes on wake so their text is built. It also holds a
 * parent screen and an index.
 */
using UnityEngine;

public class UIRestartButton : MonoBehaviour {
	
	public UIContinueScreen parent;

	public tk2dTextMesh penguins;
	public tk2dTextMesh cost;

	public int index;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		penguins.Commit();
		cost.Commit();
	}

	void OnClick()
	{
	}
}
