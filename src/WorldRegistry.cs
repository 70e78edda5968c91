/*
 * Loads a ScriptableObject asset listing all worlds from Resources, and fans progress, tutorial,
 * unlock and repair calls out to each world and its towers. LoadRegistry returns null when the
 * asset is missing; otherwise it totals the towers of every world into levelCount.
 */
using UnityEngine;

public class WorldRegistry : ScriptableObject
{
	#region Constants
	
	public const string fileLocation = "LevelData/WorldRegistry";
	public const string saveFileName = "assesOfFire";

	#endregion
	
	#region Public Serialized Fields
	
	public WorldData[] worlds;

	#endregion

	#region Properties

	public int highestWorld
	{
		get
		{
			// Scans worlds from index 1, keeps the last one that is unlocked and not special, then
			// caps the result at 2. Example: with worlds 1 and 3 unlocked, the scan gives 3, which
			// is capped to 2; with none unlocked, it gives 1.
			int high = 1;

			for( int i=1; i<worlds.Length; i++ )
			{
				if( !worlds[i].unlocked || worlds[i].special )
					continue;
				
				high = i;
			}

			return Mathf.Min( high, 2 );
		}
	}

	public WorldData this[int i]
	{
		get
		{
			// Indexes past the end return null instead of throwing.
			if( i < worlds.Length )
				return worlds[i];
			
			return null;
		}
	}

	#endregion

	#region Public Fields
	
	public int levelCount { get; protected set; }

	#endregion
	
	#region Public Methods

	public static WorldRegistry LoadRegistry()
	{
		WorldRegistry reg = Resources.Load( fileLocation, typeof(WorldRegistry) ) as WorldRegistry;
		
		if( !reg )
		{
			Debug.LogWarning( "No world registry! Please compile the levels, using LevelEditor > CompileLevels" );
			return null;
		}

		for( int i=0; i<reg.worlds.Length; i++ )
			reg.levelCount += reg.worlds[i].towers.Length;
		
		return reg;
	}
	
	public void LoadProgress(bool fromPrefs = false)
	{
		for( int i=0; i<worlds.Length; i++ )
			worlds[i].LoadProgress( fromPrefs );
	}
	
	public void SaveProgress(bool saveFiles = false)
	{
		for( int i=0; i<worlds.Length; i++ )
			worlds[i].SaveProgress( saveFiles );
	}
	
	public void ClearProgress()
	{
		for( int i=0; i<worlds.Length; i++ )
			worlds[i].ClearProgress();
	}

	public int TotalCollectedArtifacts()
	{
		int total = 0;

		for( int i=0; i<worlds.Length; i++ )
			total += worlds[i].CollectedArtifacts();
		
		return total;
	}

	public void ResetTutorials()
	{
		for( int i=0; i<worlds.Length; i++ )
			for( int j=0; j<worlds[i].towers.Length; j++ )
				worlds[i][j].ResetTutorial();
	}

	public void DisableTutorials()
	{
		for( int i=0; i<worlds.Length; i++ )
			for( int j=0; j<worlds[i].towers.Length; j++ )
				worlds[i][j].DisableTutorial();
	}

	public void UnlockAll()
	{
		for( int i=0; i<worlds.Length; i++ )
		{
			worlds[i].UnlockBonus();
			for( int j=0; j<worlds[i].towers.Length; j++ )
			{
				worlds[i].towers[j].Unlock();

				// Challenge towers are only unlocked. The others are finished with 10 deaths;
				// their artifacts are completed fully for the first ten towers of world 1 and
				// randomly elsewhere.
				if( worlds[i].towers[j].isChallenge )
					continue;

				worlds[i].towers[j].Finish();
				worlds[i].towers[j].SetDeaths( 10 );
				worlds[i].towers[j].CompleteArtifactPieces( i == 1 && j < 10 );
			}
		}
	}
	
	public void Repair()
	{
		for( int i=0; i<worlds.Length; i++ )
			worlds[i].Repair();
	}

	#endregion
}
