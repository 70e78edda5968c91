/*
 * Holds one world's towers and loads, saves and repairs their progress through a file named by a
 * fixed prefix plus the world index. LoadProgress must run first, because it creates the file
 * object that SaveProgress and ClearProgress use. Repair unlocks every non-challenge tower below
 * the highest unlocked non-challenge tower.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldData
{
	public const string saveFileNameBase = "hypnoToad_";
	public const int sectionSize = 12;
	
	[SerializeField, HideInInspector]
	protected string _name;

	[SerializeField, HideInInspector]
	protected int _index;

	[SerializeField, HideInInspector]
	protected string _blockCollectionName;

	public TowerData[] towers;

	protected ObfuscatedFile _saveFile;

	// Constructor for building data in the editor
	public WorldData (string n, TowerData[] data, BlockCollection b, int i)
	{
		_name = n;
		_index = i;
		_blockCollectionName = b.name;
		towers = data;
	}
	
	// Getters
	public string name { get { return _name; } }

	public int index { get { return _index; } }

	public string blockCollectionName { get { return _blockCollectionName; } }
	
	// Get the indexed tower data
	public TowerData this[int i] {
		get {
			// Only the upper bound is checked; a negative i throws from the array access.
			if (i < towers.Length) {
				return towers[i];
			}
			
			return null;
		}
	}

	// Check if unlocked
	public bool unlocked {
		get {
			return towers[0].unlocked;
		}
	}

	// Check if level select towers are hidden by default
	public bool special {
		get {
			return _index != 0 && towers.Length != 33;
		}
	}

	public int highestLevel {
		get {
			int highestLevel = 0;

			for (int i=0; i<towers.Length; i++) {
				// The result is the index of the last unlocked non-challenge tower, or 0 when
				// there is none.
				if (!towers[i].unlocked || towers[i].isChallenge) {
					continue;
				}
				
				highestLevel = i;
			}
			
			return highestLevel;
		}	
	}

	// Load progress
	public void LoadProgress (bool playerPrefs = false)
	{
		if (_saveFile == null) {
			_saveFile = new ObfuscatedFile (saveFileNameBase + _index);
		}
		
		// A null file makes each tower read from the prefs store.
		ObfuscatedFile file = playerPrefs ? null: _saveFile;
		
		for (int i=0; i<towers.Length; i++) {
			towers[i].LoadProgress (file);
		}
		
		// Emergency
		if (index == 1 && !towers[0].unlocked) {
			// World index 1 always finishes loading with its first tower unlocked.
			towers[0].Unlock();
		}
	}

	// Save progress
	public void SaveProgress (bool saveFile = false)
	{
		for (int i=0; i<towers.Length; i++) {
			towers[i].SaveProgress (_saveFile);
		}
		
		if (saveFile) {
			_saveFile.Save();
		}
	}

	// Clear progress
	public void ClearProgress ()
	{
		_saveFile.Clear();
		
		// Reloading after the clear refreshes every tower from the emptied file, and for world 1
		// it unlocks the first tower again.
		LoadProgress (false);
	}
	
	// Count the number of artifacts
	public int CollectedArtifacts ()
	{
		int pieces = 0;
		
		for (int i=0; i<towers.Length; i++) {
			// Counts towers whose artifact is complete; challenge towers are excluded.
			if (towers[i].artifactCompleted && !towers[i].isChallenge) {
				pieces++;
			}
		}
		
		return pieces;
	}

	// Bonus level
	public void UnlockBonus()
	{
	}

	// Unlock towers
	public void Unlock ()
	{
		towers[0].Unlock();
	}
	
	// Repair towers... shouldn't be locked
	public void Repair ()
	{
		int highestLevel = 0;

		for (int i=0; i<towers.Length; i++) {
			// Each tower's own Repair runs before its lock state is read.
			towers[i].Repair();
			
			if (!towers[i].unlocked || towers[i].isChallenge) {
				continue;
			}
			
			highestLevel = i;
		}

		// With towers 0 and 4 unlocked, tower 2 locked and tower 3 a challenge, the highest is 4:
		// towers 1 and 2 get unlocked and tower 3 is skipped. Towers above the highest are left as
		// they are.
		for (int i=0; i<highestLevel; i++) {
			if (towers[i].isChallenge) {
				continue;
			}
			
			if (towers[i].unlocked) {
				continue;
			}
			
			Debug.LogWarning ("Fixing locked tower: " + i);
			towers[i].Unlock();
		}
	}
}
