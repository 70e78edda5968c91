using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TowerData : TowerCompletionData
{
	#region Public Constant Fields

	public const string artifactPiecesKey =		"_AP";
	public const string doorsKey =				"_DR";
	public const string chestsKey =				"_CH";
	public const string highCoinsKey =			"_HC";
	public const string lowDeathsKey =			"_LD";
	public const string enemiesKilledKey =		"_EK";
	public const string unlockedKey =			"_UL";
	public const string completedChallengesKey = "_CC";
	public const string tutorialKey =			"_TUT";
	public const string artifactCompleteKey =	"_ARUN";
	public const string seenPassedKey =			"_SEEPASS";
	public const string seenCompletedChallengesKey = "_SEECHALLENGE";

	#endregion

	#region Public Serialized Fields

	public string name						{	get { return _name; }						}
	public string tutorialName				{	get { return _tutorialName; }				}
	public string displayName				{	get { return _displayName; }				}
	public Artifact artifact				{	get { return _artifact; }					}
	public int index						{	get { return _index; }						}
	public int bonusLetters					{	get { return _bonusLetters; }				}
	public string[] levelNames				{	get { return _levelNames; }					}
	public BonusWheelData bonusWheel		{	get { return _bonusWheel; }					}
	public ChallengeReward challengeReward	{	get { return _challengeReward; }			}
	public int bonusWheelIndex				{	get { return _bonusWheelIndex; }			}
	public Challenge challenge0				{	get { return _challenge0; }					}
	public Challenge challenge1				{	get { return _challenge1; }					}
	public Challenge challenge2				{	get { return _challenge2; }					}
	public TutorialMessages[] tutorialMessages{	get { return _tutorialMessages; }			}

	#endregion

	#region Public Fields

	public Dictionary<string, bool> chests	{	get; protected set; }
	public Dictionary<string, bool> doors	{	get; protected set; }
	public Dictionary<string, int> artifacts{	get; protected set; }

	public bool unlocked					{	get; protected set; }
	public bool tutorialComplete			{	get; protected set; }
	public bool seenArtifactCompleted		{	get; protected set; }
	public bool seenPassed					{	get; protected set; }
	public int seenCompletedChallenges		{	get; protected set; }

	/// <summary>
	/// A tower with exactly two level names counts as a challenge tower.
	/// </summary>
	public bool isChallenge					{	get { return _levelNames.Length == 2;	}		}
	
	public override bool artifactCompleted
	{
		get
		{
			// With no artifact assigned, completion falls back to the passed flag.
			if( !_artifact )
				return passed;

			return base.artifactCompleted;
		}
	}
	
	public bool challengesUnlocked
	{
		get{	return artifactCompleted && !isChallenge;	}
	}

	public Challenge currentChallenge
	{
		get
		{
			// Challenges are handed out in order by completedChallenges: 0 gives _challenge0 and 2
			// gives _challenge2. A count of 3 or more gives null, as does a tower whose challenges
			// are still locked.
			if( !challengesUnlocked )
				return null;
			
			if( completedChallenges > 2 )
				return null;
			
			switch( completedChallenges )
			{
				case 0:
					return _challenge0;

				case 1:
					return _challenge1;

				case 2:
					return _challenge2;

				default:
					return null;
			}
		}
	}
	
	public int chestCount
	{
		get{	return _chestIds.Length;	}
	}

	public int collectedTreasureChests
	{
		get
		{
			int collected = 0;
			// Counts only the chests whose stored value is true. The dictionary exists only after
			// LoadProgress has run.
			foreach( bool chest in chests.Values )
				if( chest )
					collected++;
			return collected;
		}
	}

	#endregion

	#region Serialized Fields

	[HideInInspector][SerializeField] protected string _name;
	[HideInInspector][SerializeField] protected string _tutorialName;
	[HideInInspector][SerializeField] protected string _displayName;
	[SerializeField][HideInInspector] protected Artifact _artifact;
	[HideInInspector][SerializeField] protected int _index;
	[HideInInspector][SerializeField] protected int _bonusLetters;
	[HideInInspector][SerializeField] protected string[] _levelNames;
	[HideInInspector][SerializeField] protected BonusWheelData _bonusWheel;
	[HideInInspector][SerializeField] protected ChallengeReward _challengeReward;
	[HideInInspector][SerializeField] protected int _bonusWheelIndex;
	[HideInInspector][SerializeField] protected Challenge _challenge0;
	[HideInInspector][SerializeField] protected Challenge _challenge1;
	[HideInInspector][SerializeField] protected Challenge _challenge2;
	[SerializeField][HideInInspector] protected TutorialMessages[] _tutorialMessages;
	[HideInInspector][SerializeField] protected string[] _chestIds;
	[HideInInspector][SerializeField] protected string[] _doorIds;
	[HideInInspector][SerializeField] protected string[] _artifactIds;

	#endregion

	#region Private Fields
	
	/// <summary>
	/// Set by most progress changes and by LoadFromPrefs; SaveProgress clears it before it writes.
	/// </summary>
	protected bool _dirty;
	
	#endregion
	
	#region Constructor
	
	/// <summary>
	/// Stores the given design values as they are; progress fields stay unset until LoadProgress
	/// runs.
	/// </summary>
	public TowerData( string n, string t, string d, Artifact a, int i, int letters, string[] levels, Challenge c0, Challenge c1, Challenge c2, string[] ch, string[] dr, string[] ar
		, TutorialMessages[] mgs, BonusWheelData bw, ChallengeReward cr, int bwI )
	{
		_name = n;
		_tutorialName = t;
		_displayName = d;
		_artifact = a;
		_index = i;
		_bonusLetters = letters;
		_levelNames = levels;
		_challenge0 = c0;
		_challenge1 = c1;
		_challenge2 = c2;
		_chestIds = ch;
		_doorIds = dr;
		_artifactIds = ar;
		_tutorialMessages = mgs;
		_bonusWheel = bw;
		_challengeReward = cr;
		_bonusWheelIndex = bwI;
	}
	
	#endregion
	
	#region Public Methods

	public void LoadProgress( ObfuscatedFile file )
	{
		// The dictionaries are rebuilt on each load because the loaders use Add, which throws on a
		// key that is already present.
		artifacts = new Dictionary<string, int>( _artifactIds.Length );
		artifactPieces = 0x0;

		chests = new Dictionary<string, bool>( _chestIds.Length );

		doors = new Dictionary<string, bool>( _doorIds.Length );

		bool hasTutorial = false;
		
		// A tower has a tutorial only if at least one message is non-empty; this decides the
		// default for tutorialComplete.
		for( int i=0; i<_tutorialMessages.Length; i++ )
		{
			if( _tutorialMessages[i].empty )
				continue;

			hasTutorial = true;
			break;
		}
		
		if( file == null )
			LoadFromPrefs( hasTutorial );
		else
			LoadFromFile( file, hasTutorial );
		
		// A tower without a tutorial always reads as complete, even if the stored flag says
		// otherwise.
		tutorialComplete |= !hasTutorial;

		// Marking the tower dirty makes the next SaveProgress store the corrected state.
		if( artifactCompleted && !passed )
		{
			// Already existing user has completed all artifact pieces so is passed.
			lowDeaths = 5;
			seenPassed = true;
			unlocked = true;
			_dirty = true;
		}
	}

	protected void LoadFromPrefs( bool tutorialAvailable )
	{
		// Example: for a tower named A, the unlocked flag is read from key A_UL. Chest, door and
		// artifact keys are the name followed directly by the item id.
		unlocked = ObfuscatedPrefs.GetBool( _name+unlockedKey, false );
		
		highCoins = ObfuscatedPrefs.GetInt( _name+highCoinsKey, 0 );
		
		// -1 means there is no death record yet; SetDeaths treats any negative value as unset.
		lowDeaths = ObfuscatedPrefs.GetInt( _name+lowDeathsKey, -1 );
		
		enemiesKilled = ObfuscatedPrefs.GetInt( _name+enemiesKilledKey, 0 );

		seenPassed = ObfuscatedPrefs.GetBool( _name+seenPassedKey, false );

		seenArtifactCompleted = ObfuscatedPrefs.GetBool( _name+artifactCompleteKey, false );
		
		seenCompletedChallenges = ObfuscatedPrefs.GetInt( _name+seenCompletedChallengesKey, 0 );
		
		tutorialComplete = ObfuscatedPrefs.GetBool( _name+tutorialKey, !tutorialAvailable );

		completedChallenges = ObfuscatedPrefs.GetInt( _name+completedChallengesKey, 0 );

		for( int i=0; i<_chestIds.Length; i++ )
			chests.Add( _chestIds[i], ObfuscatedPrefs.GetBool( _name+_chestIds[i], false ) );
		for( int i=0; i<_doorIds.Length; i++ )
			doors.Add( _doorIds[i], ObfuscatedPrefs.GetBool( _name+_doorIds[i], false ) );
		for( int i=0; i<_artifactIds.Length; i++ )
		{
			// Each artifact id maps to its array position, which is also its bit number in
			// artifactPieces.
			artifacts.Add( _artifactIds[i], i );
			if( ObfuscatedPrefs.GetBool( _name+_artifactIds[i], false ) )
				SetPieceCollected( i );
		}

		// Marking the tower dirty after a prefs load makes the next SaveProgress copy these values
		// into the file; LoadFromFile leaves the flag alone.
		_dirty = true;
	}
	
	protected void LoadFromFile( ObfuscatedFile file, bool tutorialAvailable )
	{
		unlocked = file.GetBool( _name+unlockedKey, false );
		
		highCoins = file.GetInt( _name+highCoinsKey, 0 );
		
		lowDeaths = file.GetInt( _name+lowDeathsKey, -1 );
		
		enemiesKilled = file.GetInt( _name+enemiesKilledKey, 0 );

		seenPassed = file.GetBool( _name+seenPassedKey, false );
		
		seenArtifactCompleted = file.GetBool( _name+artifactCompleteKey, false );
		
		seenCompletedChallenges = file.GetInt( _name+seenCompletedChallengesKey, 0 );
		
		tutorialComplete = file.GetBool( _name+tutorialKey, !tutorialAvailable );
		
		completedChallenges = file.GetInt( _name+completedChallengesKey, 0 );

		for( int i=0; i<_chestIds.Length; i++ )
			chests.Add( _chestIds[i], file.GetBool( _name+_chestIds[i], false ) );
		for( int i=0; i<_doorIds.Length; i++ )
			doors.Add( _doorIds[i], file.GetBool( _name+_doorIds[i], false ) );
		for( int i=0; i<_artifactIds.Length; i++ )
		{
			artifacts.Add( _artifactIds[i], i );
			if( file.GetBool( _name+_artifactIds[i], false ) )
				SetPieceCollected( i );
		}
	}
	
	public void SaveProgress( ObfuscatedFile file )
	{
		// Skips writing when nothing has changed since the last save; the flag is cleared first,
		// before any write.
		if( !_dirty )
			return;

		_dirty = false;
		
		file.SetBool( _name+unlockedKey, unlocked );

		file.SetInt( _name+highCoinsKey, highCoins );
		
		file.SetInt( _name+lowDeathsKey, lowDeaths );
		
		file.SetInt( _name+enemiesKilledKey, enemiesKilled );

		file.SetBool( _name+tutorialKey, tutorialComplete );

		file.SetInt( _name+completedChallengesKey, completedChallenges );

		file.SetBool( _name+seenPassedKey, seenPassed );
		
		file.SetBool( _name+artifactCompleteKey, seenArtifactCompleted );
		
		file.SetInt( _name+seenCompletedChallengesKey, seenCompletedChallenges );

		// The indexing assumes LoadProgress has filled the dictionaries for every id, or the
		// lookup throws.
		for( int i=0; i<_chestIds.Length; i++ )
			file.SetBool( _name+_chestIds[i], chests[_chestIds[i]] );
		for( int i=0; i<_doorIds.Length; i++ )
			file.SetBool( _name+_doorIds[i], doors[_doorIds[i]] );
		for( int i=0; i<_artifactIds.Length; i++ )
			file.SetBool( _name+_artifactIds[i], GetArtifactPieceCollected( _artifactIds[i] ) );
	}

	/// <summary>
	/// Each check corrects one kind of bad saved value and marks the tower dirty, so the corrected
	/// state is written on the next save.
	/// </summary>
	public void Repair()
	{
		// fix a bug where passed was not being set
		if( collectedArtifactPieces > 0 && !passed )
		{
			lowDeaths = 10;
			seenPassed = true;
			unlocked = true;
			_dirty = true;
			Debug.Log( "fixing tower passed: "+_index );
		}

		// fix a bug where challenges were being completed before unlocking
		if( completedChallenges > 0 && !artifactCompleted )
		{
			completedChallenges = 0;
			seenCompletedChallenges = 0;
			_dirty = true;
			Debug.Log( "fixing completed challenges: "+_index );
		}

		// fix a bug where completedChallenges was being saved incorrectly
		if( completedChallenges > 3 || completedChallenges < 0 )
		{
			// Only counts from 0 to 3 survive; anything else clears both the completed and the
			// seen counts.
			completedChallenges = 0;
			seenCompletedChallenges = 0;
			_dirty = true;
			Debug.Log( "fixing completed challenges corrupted: "+_index );
		}
		
		// reset enemies killed because beat a bug where this was being saved incorrectly

		if( enemiesKilled > 100 )
		{
			enemiesKilled = 0;
			_dirty = true;
		}
		
		// reset highCoins because we started saving in a bad way

		if( highCoins > 10000 )
		{
			highCoins = 0;
			_dirty = true;
		}
	}

	public void Unlock()
	{
		unlocked = true;
		_dirty = true;
	}
	
	public void CollectArtifactPiece(string id)
	{
		if( !artifacts.ContainsKey( id ) )
			return;
		
		SetPieceCollected( artifacts[ id ] );
		
		// Analytics fire only for the tower being played, and only once the collected pieces make
		// the artifact complete.
		if( GameState.currentTower == this && artifactCompleted )
			GRAnalytics.CurrentArtifactCompleted();
		
		_dirty = true;
	}
	
	public bool GetArtifactPieceCollected(string id)
	{
		if( !artifacts.ContainsKey( id ) )
			return false;
		
		int index = artifacts[ id ];
		
		// Bits exist only for indexes 0 to 31, so later pieces always read as not collected.
		// Example: index 3 tests mask 8.
		if( index >= 32 )
			return false;
		
		int i = 0x1 << index;
		return ( artifactPieces & i ) == i;
	}
	
	public ArtifactPieceData GetArtifactPiece(int index)
	{
		// Returns an empty ArtifactPieceData when there is no artifact or the index is past its
		// last piece.
		if( _artifact == null )
			return new ArtifactPieceData();
		
		if( index >= _artifact.pieces.Length )
			return new ArtifactPieceData();
		
		return new ArtifactPieceData( index, _artifact.pieces[index].sharedMesh, _artifact.pieces[index].renderer.sharedMaterial );
	}
	
	public void UnlockDoor(string id)
	{
		// Unknown ids are ignored and leave the tower clean.
		if( !doors.ContainsKey( id ) )
			return;
		
		doors[id] = true;
		
		_dirty = true;
	}
	
	public bool GetDoorUnlocked(string id)
	{
		if( !doors.ContainsKey( id ) )
			return false;
		
		return doors[id];
	}
	
	public void OpenTreasureChest(string id)
	{
		if( !chests.ContainsKey( id ) )
			return;
		
		chests[id] = true;
		
		_dirty = true;
	}
	
	public bool GetTreasureChestOpened(string id)
	{
		if( !chests.ContainsKey( id ) )
			return false;
		
		return chests[id];
	}
	
	public void Finish()
	{		
		tutorialComplete = true;
		
		if( !isChallenge )
			seenPassed = true;

		// Analytics and stats are recorded only when this tower is the one being played; WinLevel
		// runs either way.
		if( GameState.currentTower == this )
		{
			GRAnalytics.CurrentLevelFinished();
			ProgressKeeper.statCollector.FinishCurrentTower();
		}
		
		ProgressKeeper.WinLevel();

		_dirty = true;
	}
	
	public void CompleteCurrentChallenge()
	{
		Challenge challenge = currentChallenge;
		
		if( challenge != null )
		{
			// The count advances only when the active challenge reports COMPLETED, which moves
			// currentChallenge to the next slot. The tower is marked dirty either way.
			if( challenge.status == ChallengeStatus.COMPLETED )
				completedChallenges++;
		}
		
		_dirty = true;
	}
	
	public bool SetCoins(int coins)
	{
		// Keeps the best coin total and returns true only on a new high.
		if( coins > highCoins )
		{
			highCoins = coins;
			_dirty = true;
			return true;
		}
		
		return false;
	}
	
	public bool SetDeaths(int deaths)
	{
		// Example: with lowDeaths at -1, 4 deaths stores 4 and returns true; a later 6 returns
		// false.
		if( lowDeaths < 0 || lowDeaths > deaths )
		{
			lowDeaths = deaths;
			_dirty = true;
			return true;
		}
		
		return false;
	}
	
	public bool SetEnemies(int enemies)
	{
		if( enemies > enemiesKilled )
		{
			enemiesKilled = enemies;
			_dirty = true;
			return true;
		}

		return false;
	}

	public void SeePassed()
	{
		seenPassed = true;
		_dirty = true;
	}

	public void SeeCompleteArtifact()
	{
		seenArtifactCompleted = true;
		_dirty = true;
	}

	public void SeeCompleteChallenge()
	{
		// Counts up by one per call, with no upper limit.
		seenCompletedChallenges++;
		_dirty = true;
	}

	public void ResetTutorial()
	{
		bool hasTutorial = false;
		
		for( int i=0; i<_tutorialMessages.Length; i++ )
		{
			if( _tutorialMessages[i].empty )
				continue;
		
			hasTutorial = true;
			break;
		}
		
		// Without tutorial messages the tutorial stays marked complete, and only a tower that has
		// a tutorial is marked dirty.
		tutorialComplete = !hasTutorial;
		
		if( hasTutorial )
			_dirty = true;
	}

	public void DisableTutorial()
	{
		// Does not set _dirty, so this change reaches the file only if another change marks the
		// tower dirty.
		tutorialComplete = true;
	}

	#endregion

	#region Protected Methods

	protected void SetPieceCollected(int pieceIndex)
	{
		// Sets the piece's bit, so index 3 ORs in 0x8; indexes of 32 and above are ignored.
		if( pieceIndex >= 32 )
			return;

		artifactPieces |= 0x1u << ( pieceIndex & (32-1) );
	}

	#endregion

	#region Temp
	
	public void SetChallenge(int ind)
	{
	}
	
	public void CompleteArtifactPieces(bool finishArtifact)
	{
		for( int i=0; i<_artifactIds.Length; i++ )
		{
			// Random.Range with ints excludes the upper bound, so each piece has an even chance
			// unless finishArtifact forces all of them.
			if( finishArtifact || Random.Range( 0, 2 ) == 0 )
				SetPieceCollected( i );
		}

		_dirty = true;
	}
	
	#endregion
}
