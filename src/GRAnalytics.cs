/*
 * Game-facing analytics front end that forwards each event to GRGameAnalytics, adding level names
 * along the way. The shortcut methods read GameState.currentWorld and currentTower, turn them into
 * a world:tower label, and send challenge towers to the challenge events instead of the level
 * ones. Initialize is guarded by _initialized, so the tracker object is created only once.
 */
using UnityEngine;

public class GRAnalytics
{
	protected static bool _initialized = false;
	
	public static void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		
		_initialized = true;
		GRGameAnalytics.Initialize();
	}
	
	public static void LevelFinished(string level)
	{
		GRGameAnalytics.LevelFinished(level);
	}
	
	public static void LevelFailed(string level)
	{
		GRGameAnalytics.LevelFailed(level);
	}
	
	public static void ChallengeFinished(string level)
	{
		GRGameAnalytics.ChallengeFinished(level);
	}
	
	public static void ChallengeFailed(string level)
	{
		GRGameAnalytics.ChallengeFailed(level);
	}
	
	public static void ArtifactCompleted(string level)
	{
		GRGameAnalytics.ArtifactCompleted(level);
	}
	
	public static void GateUnlocked(string gate)
	{
		GRGameAnalytics.GateUnlocked(gate);
	}
	
	public static void TutorialEvent(string eventName)
	{
		GRGameAnalytics.TutorialEvent(eventName);
	}
	
	public static void SetArea(string area)
	{
		GRGameAnalytics.SetArea(area);
	}
	
	public static void HeatMapEvent(string heatMapEvent, int x, int y)
	{
		GRGameAnalytics.HeatMapEvent(heatMapEvent, x, y);
	}
	
	public static void ClothingItemPurchased(string itemName)
	{
		GRGameAnalytics.ClothingItemPurchased(itemName);
	}
	
	public static void DailyOutfitPurchased(string outfit)
	{
		GRGameAnalytics.DailyOutfitPurchased(outfit);
	}
	
	// Start Level Shortcut Methods
	
	public static void CurrentLevelFinished()
	{
		LevelFinished(GameState.currentWorld, GameState.currentTower);
	}
	
	public static void CurrentLevelFailed()
	{
		LevelFailed(GameState.currentWorld, GameState.currentTower);
	}
	
	public static void CurrentArtifactCompleted()
	{
		ArtifactCompleted(GameState.currentWorld, GameState.currentTower);
	}
	
	public static void LevelFinished(WorldData w, TowerData t)
	{
		if (t.isChallenge)
		{
			ChallengeFinished(LevelString(w, t));
		}
		else
		{
			LevelFinished(LevelString(w, t));
		}
	}
	
	public static void LevelFailed(WorldData w, TowerData t)
	{
		if (t.isChallenge)
		{
			ChallengeFailed(LevelString(w, t));
		}
		else
		{
			LevelFailed(LevelString(w, t));
		}
	}
	
	public static void ArtifactCompleted(WorldData w, TowerData t)
	{
		// Artifacts cannot be completed in a challenge
		if (t.isChallenge)
		{
			return;
		}
		ArtifactCompleted(LevelString(w, t));
	}
	
	/// <summary>
	/// A gate is named only by its artifact count, for example 12 becomes gateUnlocked:12.
	/// </summary>
	public static void GateUnlocked(int artifacts)
	{
		GateUnlocked(artifacts.ToString());
	}
	
	/// <summary>
	/// Labels the step with the current level: world 1, tower 2, step 4 gives 01:02:4, and
	/// GRGameAnalytics then adds its tutorial: prefix.
	/// </summary>
	public static void TutorialEvent(int index)
	{
		TutorialEvent(LevelString(GameState.currentWorld, GameState.currentTower) + ":" + index);
	}
	
	public static void DeathEvent(int x, int y)
	{
		// This goes straight to GRGameAnalytics, so the final name has the form
		// heatMap:death:01:02.
		GRGameAnalytics.HeatMapEvent("death:" + LevelString(GameState.currentWorld, GameState.currentTower), x, y);
	}
	
	// End Level Shortcut Methods
	
	public static void SubmitData()
	{
		GRGameAnalytics.SubmitData();
	}

	/// <summary>
	/// Pads each index below 10 with one leading zero. World 3 and tower 12 give 03:12, and world
	/// 10 and tower 5 give 10:05.
	/// </summary>
	private static string LevelString(WorldData w, TowerData t)
	{
		string worldString = (w.index < 10 ? "0" + w.index : w.index.ToString());
		string towerString = (t.index < 10 ? "0" + t.index : t.index.ToString());
		return worldString + ":" + towerString;
	}
}
