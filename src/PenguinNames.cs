/*
 * Hands out random penguin names from a list asset without repeats and keeps one used flag per
 * name in PlayerPrefs. LoadProgress must run before GetName because it sizes the flag array.
 */
using UnityEngine;

public class PenguinNames : ScriptableObject {
	public const string path = "Misc/PenguinNames";
	public const string usedKey = "penguinUsed_";
	
	public string[] names;
	
	protected bool[] _used;
	
	/// <summary>
	/// Returns null, after logging a warning, when no asset is found at the resources path.
	/// </summary>
	public static PenguinNames Load() {
		PenguinNames names = Resources.Load(PenguinNames.path) as PenguinNames;
		
		if(!names) {
			Debug.LogWarning("No penguin names asshole!");
		}
		
		return names;
	}
	
	public void LoadProgress() {
		_used = new bool[names.Length];
		
		for(int i = 0; i < _used.Length; i++) {
			_used[i] = PlayerPrefs.GetInt(usedKey + i, 0) == 1;
		}
	}
	
	public void SaveProgress() {
		for(int i = 0; i < _used.Length; i++) {
			PlayerPrefs.SetInt(usedKey + i, _used[i] ? 1 : 0);
		}
	}
	
	/// <summary>
	/// Picks uniformly among unused names by skipping a random number of them, then marks the pick
	/// and saves its flag at once. When every name is used, count is 0, the loop finds nothing, and
	/// names[0] is returned without being marked.
	/// </summary>
	public string GetName() {
		// Count the names that we can use
		int count = 0;
		for(int i = 0; i < _used.Length; i++) {
			if(_used[i])
				continue;
			count++;
		}
		
		// Select a name randomly among those we haven't used
		int skip = Random.Range(0, count);
		string name = names[0];
		for(int i = 0; i < names.Length; i++) {
			if(_used[i])
				continue;
			
			if(skip > 0) {
				skip--;
			}
			else {
				name = names[i];
				_used[i] = true;
				
				PlayerPrefs.SetInt(usedKey + i, 1);
				break;
			}
		}
		
		return name;
	}
}
