/*
 * Map marker for one tower that spawns the tower's artifact, at triple scale, at artifactLocation
 * when both exist and forwards clicks to the navigator.
 */
using UnityEngine;

public class UIMapTower : MonoBehaviour
{
	public UIMapNavigator navigator;
	public Transform artifactLocation;
	public int worldIndex;
	public int towerIndex;
	
	/// <summary>
	/// Looked up again from the registry on every access.
	/// </summary>
	public TowerData data { get { return ProgressKeeper.worldRegistry[worldIndex][towerIndex]; } }
	
	void Start()
	{
		if (data.artifact == null || artifactLocation == null) {
			return;
		}
		
		var artifact = Instantiate(data.artifact, artifactLocation.position, artifactLocation.rotation) as Artifact;
		artifact.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
		artifact.towerData = data;
	}
	
	void OnClicked()
	{
		navigator.OnClickedMapTower(this);
	}
}
