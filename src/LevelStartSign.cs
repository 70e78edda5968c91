using UnityEngine;

/// <summary>
/// The signpost at the start of each level of a tower (TowerManagerBase.PlaceSign): it reads
/// "start" on the first level, "finish" on the last and the level's number on those between.
/// </summary>
public class LevelStartSign : MonoBehaviour
{
	public tk2dTextMesh label;

	/// <summary>
	/// A null text shows the number of the level, counting the first as 1.
	/// </summary>
	public void SetLevel(string text, int levelIndex)
	{
		label.text = text != null ? text : (levelIndex + 1).ToString();
		label.Commit();
	}
}
