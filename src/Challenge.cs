/*
 * Describes one tower challenge by type plus min and max bounds, and turns it into instruction
 * text, a progress string and a live status read from GameState and the UI banks. Each property
 * dispatches on type, with UPSIDEDOWN and unknown types falling to the default case. Setup applies
 * the SPEED and INVINCIBLE rule changes; other types change nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Challenge
{
	public ChallengeType type;
	public int min;
	public int max;

	public string instructions {
		get {		
			switch (type) {
			case ChallengeType.COINS:
				return CoinsInstructions();
			case ChallengeType.DEATHS:
				return DeathsInstructions();
			case ChallengeType.ENEMIES:
				return EnemiesInstructions();
			case ChallengeType.WATER:
				return WaterInstructions();
			case ChallengeType.BONUS:
				return BonusInstructions();
			case ChallengeType.MCGUFFIN:
				return McGuffinInstructions();
			case ChallengeType.SPEED:
				return SpeedInstructions();
			case ChallengeType.INVINCIBLE:
				return InvincibleInstructions();
			case ChallengeType.UPSIDEDOWN:
			default:
				return UpsideDownInstructions();
			}
		}
	}

	public string completion {
		get { 
			switch (type) {
			case ChallengeType.COINS:
				return CoinsCompletion();
			case ChallengeType.DEATHS:
				return DeathsCompletion();
			case ChallengeType.ENEMIES:
				return EnemiesCompletion();
			case ChallengeType.BONUS:
				return BonusCompletion();
			default:
				return string.Empty;
			}
		}
	}

	public ChallengeStatus status {
		get {
			switch (type) {
			case ChallengeType.COINS:
				return CoinsStatus();
			case ChallengeType.DEATHS:
				return DeathsStatus();
			case ChallengeType.ENEMIES:
				return EnemiesStatus();
			case ChallengeType.BONUS:
				return BonusStatus();
			case ChallengeType.WATER:
				return WaterStatus();
			case ChallengeType.MCGUFFIN:
				return McGuffinStatus();
			case ChallengeType.SPEED:
			case ChallengeType.INVINCIBLE:
			case ChallengeType.UPSIDEDOWN:
			default:
				return EndOfLevelStatus();
			}
		}
	}

	public bool showCompletion {
		get {return ((int)type < 4);} //only COINS, ENEMIES, DEATHS and BONUS
	}

	public bool useMinMax {
		get {return ((int)type < 3);} //only COINS, ENEMIES and DEATHS
	}

	/// <summary>
	/// Only SPEED and INVINCIBLE change global state here, and nothing in this class sets it back.
	/// </summary>
	public void Setup() {
		switch (type) {
		case ChallengeType.SPEED:
			SetupSpeed();
			break;
		case ChallengeType.INVINCIBLE:
			SetupInvincible();
			break;
		}
	}

	protected void SetupSpeed() {
		Player.moveSpeedScale = 2f;
	}
	protected void SetupInvincible() {
		GameState.enemiesInvincible = true;
	}

	protected string CoinsInstructions() {
		return MinMaxInstructions("Collect", "coins");
	}
	protected string DeathsInstructions() {
		return MinMaxInstructions("Die", "times", "Don't die.");
	}
	protected string EnemiesInstructions() {
		return MinMaxInstructions("Stomp", "enemies");
	}
	
	protected string WaterInstructions() {
		return "Don't touch water.";
	}	
	protected string BonusInstructions() {
		return "Collect all bonus letters.";
	}
	protected string McGuffinInstructions() {
		return "Find the McGuffin.";
	}
	protected string SpeedInstructions() {
		return "Increased speed.";
	}
	protected string InvincibleInstructions() {
		return "Enemies are invincible.";
	}
	protected string UpsideDownInstructions() {
		return "The level is upside down.";
	}

	//these assume that each challenge ends the level 
	protected string CoinsCompletion() {
		return MinMaxCompletion(UICoinBank.instance.collectedCoins);
	}
	protected string DeathsCompletion() {
		return MinMaxCompletion(GameState.deathCount);
	}
	protected string EnemiesCompletion() {
		return MinMaxCompletion(GameState.killedEnemies);
	}
	protected string BonusCompletion() {
		// Bonus challenges use a fixed total of 5 letters, shared by this text and BonusStatus.
		return UILetterBank.instance.collectedLetters.ToString() + "/" + 5;
	}

	//these assume that each challenge ends the level 
	protected ChallengeStatus CoinsStatus() {
		return MinMaxStatus(UICoinBank.instance.collectedCoins);		
	}
	protected ChallengeStatus DeathsStatus() {
		return MinMaxStatus(GameState.deathCount);
	}
	protected ChallengeStatus EnemiesStatus() {
		return MinMaxStatus(GameState.killedEnemies);
	}
	protected ChallengeStatus BonusStatus() {
		if(UILetterBank.instance.collectedLetters < 5) {
			if(GameState.towerFinished)
				return ChallengeStatus.FAILED;
			return ChallengeStatus.INPROGRESS;
		}
		return ChallengeStatus.COMPLETED;		
	}
	/// <summary>
	/// Touching water fails even before the tower finishes.
	/// </summary>
	protected ChallengeStatus WaterStatus() {
		if(GameState.touchedWater)
			return ChallengeStatus.FAILED;
		if(GameState.towerFinished)
			return ChallengeStatus.COMPLETED;
		return ChallengeStatus.INPROGRESS;
	}
	protected ChallengeStatus McGuffinStatus() {
		if(GameState.collectedMcGuffin)
			return ChallengeStatus.COMPLETED;
		if(GameState.towerFinished)
			return ChallengeStatus.FAILED;
		return ChallengeStatus.INPROGRESS;		
	}
	protected ChallengeStatus EndOfLevelStatus() {
		if(GameState.towerFinished)
			return ChallengeStatus.COMPLETED;
		return ChallengeStatus.INPROGRESS;
	}


	/// <summary>
	/// min equal to max means an exact count, min 0 or less an upper limit, max below min a lower
	/// limit only, otherwise a range: for coins, min 3 max 3 gives "Collect exactly 3 coins.", min
	/// 0 max 5 "Collect fewer than 5 coins.", min 10 max 0 "Collect at least 10 coins." and min 2
	/// max 6 "Collect between 2 and 6 coins."
	/// </summary>
	protected string MinMaxInstructions(string verb, string noun, string zerocase = null) {
		//exactly X verb noun
		if(min == max) {
			// Both bounds at zero use zerocase when given, so deaths read "Don't die." and coins
			// read "Don't collect any coins."
			if(min == 0) {
				if(zerocase == null)
					return "Don't " + verb.ToLower() + " any " + noun +".";
				return zerocase;
			}
			return verb + " exactly " + min + " " + noun + ".";
		}
		//fewer than Y verb noun
		if(min <= 0)
			return verb + " fewer than " + max + " " + noun + ".";
		//at least X verb noun
		if(max < min)
			return verb + " at least " + min + " " + noun + ".";
		//between X and Y verb noun
		return verb + " between " + min + " and " + max + " " + noun + ".";
	}

	/// <summary>
	/// Shows the count against the bound that matters: min 0, max 5 and 4 collected gives "4/5"; an
	/// exact or range target shows the count alone.
	/// </summary>
	protected string MinMaxCompletion(int amount) {
		if(min == max) {
			return amount.ToString();
		}
		if(min <= 0) {
			return amount.ToString() + "/" + max.ToString();
		}		
		// Equal bounds returned above, so only the lower-limit case reaches here.
		if(max <= min) {
			return amount.ToString() + "/" + min.ToString();
		}	
		return amount.ToString();
	}

	/// <summary>
	/// For deaths with min and max 0, the first death fails at once, and finishing the tower with
	/// none completes it.
	/// </summary>
	protected ChallengeStatus MinMaxStatus(int amount) {
		// A lower-limit challenge completes as soon as amount reaches min, such as 10 stomps with
		// min 10 and max 0, and fails only if the tower finishes short.
		if(max < min) {
			if(amount >= min)
				return ChallengeStatus.COMPLETED;
			else if(GameState.towerFinished)
				return ChallengeStatus.FAILED;
		} else {
			// Otherwise exceeding max fails at once, while success waits for the tower to finish;
			// the lower bound of a range is checked only then.
			if(amount > max)
				return ChallengeStatus.FAILED;
			else if(GameState.towerFinished)
				return amount >= min ? ChallengeStatus.COMPLETED : ChallengeStatus.FAILED;			
		}
		return ChallengeStatus.INPROGRESS;
	}
}
