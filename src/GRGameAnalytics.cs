/*
 * Thin wrapper that turns analytics calls into GA design events with fixed prefixes such as
 * levelFinished: or heatMap:. Initialize sets the device id as the GA user id. It then
 * instantiates the GA_SystemTracker prefab from Resources and renames it, dropping the Clone
 * suffix Unity adds. It has no guard of its own; GRAnalytics is what limits it to one call.
 * Heat-map events are clamped to the same grid of 0 to 120 by 0 to 29 that GRAnalyticsHeatMap
 * uses.
 */
using UnityEngine;

public class GRGameAnalytics
{
	public static void Initialize()
	{
		GA.SettingsGA.SetCustomUserID(SystemInfo.deviceUniqueIdentifier);
		GameObject analytics = Object.Instantiate(Resources.Load("GameAnalytics/GA_SystemTracker", typeof(GameObject))) as GameObject;
		analytics.name = "GA_SystemTracker";
	}
	
	public static void LevelFinished(string level)
	{
		LogDesignEvent("levelFinished:" + level);
	}
	
	public static void LevelFailed(string level)
	{
		LogDesignEvent("levelFailed:" + level);
	}
	
	public static void ChallengeFinished(string level)
	{
		LogDesignEvent("challengeFinished:" + level);
	}
	
	public static void ChallengeFailed(string level)
	{
		LogDesignEvent("challengeFailed:" + level);
	}
	
	public static void ArtifactCompleted(string level)
	{
		LogDesignEvent("artifactsComplete:" + level);
	}
	
	public static void TutorialEvent(string eventName)
	{
		LogDesignEvent("tutorial:" + eventName);
	}
	
	public static void GateUnlocked(string gate)
	{
		LogDesignEvent("gateUnlocked:" + gate);
	}
	
	public static void ClothingItemPurchased(string itemName)
	{
		LogDesignEvent("itemPurchased:" + itemName);
	}
	
	public static void DailyOutfitPurchased(string outfit)
	{
		LogDesignEvent("dailyOutfitPurchased:" + outfit);
	}
	
	public static void HeatMapEvent(string heatMapEvent, int x, int y)
	{
		string eventName = "heatMap:" + heatMapEvent;
		// GRAnalytics passes heatMapEvent already named, such as death:01:02, so the name sent is
		// heatMap:death:01:02.
		LogGridEvent(eventName, x, y);
	}
	
	public static void LogGridEvent(string eventName, int x, int y)
	{
		// Artificial Bitmask max X
		x = Mathf.Clamp(x, 0, 120);
		// Artificial Bitmask max Y
		y = Mathf.Clamp(y, 0, 29);
		LogDesignEvent(eventName, new Vector3(x, y, 0));
	}

	public static void SetArea(string area)
	{
		GA.SettingsGA.SetCustomArea(area);
	}

	static private void LogDesignEvent(string eventName)
	{
		// Plain events carry neither a position nor a value, so they use this single-argument
		// form.
		GA.API.Design.NewEvent(eventName);
	}

	static private void LogDesignEvent(string eventName, Vector3 eventPosition, float? val = null)
	{
		GA.API.Design.NewEvent(eventName, val, eventPosition);
	}
	
	public static void SubmitData()
	{
		GA_Queue.ForceSubmit();
	}
}
