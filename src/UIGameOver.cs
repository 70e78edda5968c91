using UnityEngine;

/// <summary>
/// The end of a lost run: shown by the continue screen when no continue is taken, with time still
/// stopped (its animation must ignore the time scale). Its buttons send InGameUI's messages
/// (RestartLevel, OnMenuButtonClicked), which put the time back before loading.
/// </summary>
public class UIGameOver : MonoBehaviour
{
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden panel;

	//---------------------------------------
	// Functions
	//---------------------------------------

	public void Show()
	{
		GRAnalytics.CurrentLevelFailed();
		ProgressKeeper.statCollector.FailCurrentTower();
		AdventureBeaksAds.LoseGame();
		panel.Show(null);
	}
}
