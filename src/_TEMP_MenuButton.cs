using UnityEngine;

/// <summary>
/// Holds a GridSpecs reference only; Awake does nothing.
/// </summary>
public class _TEMP_MenuButton : MonoBehaviour {
	
	public GridSpecs manager;
	
	// Use this for initialization
	void Awake () {
	
	}
}
