using UnityEngine;
using System.Text;

/// <summary>
/// The end of a challenge tower: its reward outfit is claimed into the wardrobe, the run is
/// recorded on the tower (which passes it), everything is saved, and the panel names what was
/// won. The panel's button goes back to the menu through InGameUI (OnMenuButtonClicked).
/// </summary>
public class UIChallengeEnd : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIChallengeEnd instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden panel;
	public tk2dTextMesh rewardText;
	/// <summary>
	/// The claimed pieces, one name a line.
	/// </summary>
	public tk2dTextMesh itemsText;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _claimed;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	/// <summary>
	/// The reward is claimed once per scene, however often this is called.
	/// </summary>
	public void Show()
	{
		if(!_claimed)
		{
			_claimed = true;
			Claim();
		}
		
		panel.Show(null);
	}

	protected void Claim()
	{
		TowerData tower = GameState.currentTower;
		ChallengeReward reward = tower.challengeReward;
		ClothingData[] items = reward.Claim();
		
		tower.SetCoins(UICoinBank.instance.collectedCoins);
		tower.SetDeaths(GameState.deathCount);
		tower.SetEnemies(GameState.killedEnemies);
		tower.Finish();
		ProgressKeeper.Save(true);
		
		rewardText.text = reward.displayName;
		rewardText.Commit();
		
		StringBuilder names = new StringBuilder();
		for(int i = 0; i < items.Length; ++i)
		{
			if(i > 0) names.Append('\n');
			names.Append(items[i].displayName);
		}
		itemsText.text = names.ToString();
		itemsText.Commit();
	}
}
