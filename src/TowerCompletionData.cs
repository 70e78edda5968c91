using System;
using System.Globalization;
using UnityEngine;

// This is static information about the tower
[Serializable]
public class TowerCompletionData
{	
	public const int artifactPieceCount = 8;
	public const int challengeStartIndex = 25;

	// Constructors
	public TowerCompletionData ()
	{
		highCoins = 0;
		// -1 deaths means not yet passed; any value of 0 or more counts as passed.
		lowDeaths = -1;
		enemiesKilled = 0;
		bestTime = 0;
		completedChallenges = 0;
		artifactPieces = 0;
	}
	
	public TowerCompletionData (string data) : this ()
	{
		Update (data);	
	}
	
	// Get data
	public int highCoins { get; protected set; }
	
	public int lowDeaths { get; protected set; }

	public int enemiesKilled { get; protected set; }
	
	public float bestTime { get; protected set; }
	
	public int completedChallenges { get; protected set; }
	
	/// <summary>
	/// A bit mask with one bit per piece; eight set bits complete the artifact.
	/// </summary>
	public uint artifactPieces { get; protected set; }
	
	public int collectedArtifactPieces {
		get {
			return (int)GRUtils.NumberOfSetBits (artifactPieces);
		}
	}

	public bool passed {
		get {
			return lowDeaths >= 0;
		}
	}
	
	public bool speedrunUnlocked {
		get {
			// Needs at least three completed challenges.
			return completedChallenges > 2;
		}
	}

	public virtual bool artifactCompleted {
		get {
			return collectedArtifactPieces == artifactPieceCount;
		}
	}

	public void Update (string data)
	{
		string[] d = data.Split (','); 
		
		// Text with other than six fields is ignored and the old values stay; for a new object
		// built from text, the defaults of the parameterless constructor stay.
		if (d.Length != 6) {
			Debug.Log ("Bad level data length");
			return;
		}
		
		// Parse throws on a field that is not a number, and a field may already be set when a
		// later one fails.
		highCoins = Int32.Parse (d[0]);
		lowDeaths = Int32.Parse (d[1]);
		enemiesKilled = Int32.Parse (d[2]);
		bestTime = Single.Parse (d[3], CultureInfo.InvariantCulture);
		completedChallenges = Int32.Parse (d[4]);
		artifactPieces = UInt32.Parse (d[5]);
	}

	public override string ToString ()
	{
		// Written in the same field order Update reads, for example 120,3,15,42.5,1,255.
		return highCoins + "," + lowDeaths + "," + enemiesKilled + "," +
			bestTime.ToString (CultureInfo.InvariantCulture) + "," + completedChallenges + "," + artifactPieces;
	}
}
