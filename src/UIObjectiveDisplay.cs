using UnityEngine;

/// <summary>
/// The objective panel of the level menu: the selected tower's three challenges as UIMenuMission
/// rows (challenge towers have none), or for a gate how many artifacts are still needed.
/// </summary>
public class UIObjectiveDisplay : MonoBehaviour
{
	/// <summary>
	/// Rows for challenges 0 to 2, each with its own index.
	/// </summary>
	public UIMenuMission[] missions;
	public AnimateShownHiddenText gateText;

	public void Show()
	{
		HideGate();
		
		TowerData tower = GameState.currentTower;
		for(int i = 0; i < missions.Length; i++)
		{
			// SetTower turns the row off for a challenge tower, so it is not shown then.
			missions[i].SetTower(tower);
			if(!tower.isChallenge)
				missions[i].Show(null);
		}
	}

	public void Show(UIMapGate gate, int collectedArtifacts)
	{
		HideMissions();
		
		int needed = gate.artifacts - collectedArtifacts;
		if(needed <= 0)
			gateText.Show("Open the gate!");
		else if(needed == 1)
			gateText.Show("Find 1 more artifact to open the gate.");
		else
			gateText.Show("Find " + needed + " more artifacts to open the gate.");
	}

	public void Hide()
	{
		HideMissions();
		HideGate();
	}

	protected void HideMissions()
	{
		for(int i = 0; i < missions.Length; i++)
		{
			if(missions[i].shown)
				missions[i].Hide(null);
		}
	}

	protected void HideGate()
	{
		if(gateText.shown)
			gateText.Hide(null);
	}
}
