/*
 * Maps game-flow events to interstitial ad placements, and every ad call here is skipped once
 * ProgressKeeper.madePurchase is set. Launch shows the StartGame ad. Later menu entries show
 * FromGameToMenu. EnterGame only prefetches its placement, and LoseGame shows its own. The other
 * hooks do nothing.
 */
using UnityEngine;

public class AdventureBeaksAds
{
	static bool isFirstLaunch = true;

	public static void GameLaunched()
	{
		if (!ProgressKeeper.madePurchase)
		{
			HeyZapController.CacheAndShowInterstitialAd("StartGame");
		}
		
		isFirstLaunch = true;
	}
	
	public static void EnterMenu()
	{
		// GameLaunched sets isFirstLaunch and this method clears it, so the menu reached straight
		// from launch adds no ad on top of the StartGame one.
		if (!isFirstLaunch)
		{
			ShowAd("FromGameToMenu");
		}

		isFirstLaunch = false;
	}
	
	public static void BeginLoadGame()
	{
	}
	
	public static void EnterCoinStore()
	{
	}
	
	public static void ExitCoinStore()
	{
	}
	
	public static void EnterCustomizeMenu()
	{
	}
	
	public static void ExitCustomizeMenu()
	{
	}
	
	public static void EnterClothingPackages()
	{
	}
	
	public static void PurchaseClothingPackage()
	{
	}
	
	public static void ExitClothingPackages()
	{
	}
	
	public static void UnlockGate()
	{
	}
	
	public static void EnterGame()
	{
		LoadAd("EnterGame");
	}
	
	public static void PlayerKilled()
	{
	}

	public static void LoseGame()
	{
		ShowAd("LoseGame");
	}
	
	public static void PauseGame()
	{
	}
	
	public static void FinishLevel()
	{
	}
	
	public static void FinishGamePreRecap()
	{
	}
	
	public static void FinishGamePostRecap()
	{
	}
		
	public static void BeginLoadMenu()
	{
	}

	protected static void LoadAd(string placement)
	{
		if (!ProgressKeeper.madePurchase)
		{
			HeyZapController.CacheInterstitialAd(placement);
		}
	}

	protected static void ShowAd(string placement)
	{
		if (!ProgressKeeper.madePurchase)
		{
			HeyZapController.ShowInterstitialAd(placement);
		}
	}
}
