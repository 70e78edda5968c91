using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Banks carried treasure chests: the chest in the level is marked banked and shrinks away, and an
/// EndOfLevelChest holding its BankedChestData flies out of the bank icon (bankTarget, seen through
/// hudCamera) into dropArea, where it waits in chests to be opened.
/// </summary>
public class UIChestBank : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIChestBank instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Camera hudCamera;
	public Transform bankTarget;
	public Area dropArea;
	public EndOfLevelChest chestPrefab;
	public AnimateShownHiddenText display;
	public float collectDuration = 0.25f;

	/// <summary>
	/// The dropped chests in the order they were banked; whoever opens one takes it out.
	/// </summary>
	public List<EndOfLevelChest> chests { get; protected set; }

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
		chests = new List<EndOfLevelChest>();
		chestPrefab.CreateRecycler(true);
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	public void BankChest(TreasureChest chest)
	{
		BankedChestData data = new BankedChestData(chest.id, chest.treasure, chest.treasureData);
		chest.Bank();
		
		// A grabbed chest stays out of its pool, so it is hidden here.
		Transform t = chest.transform;
		Vector3 scale = t.localScale;
		GoKitLite.instance.scaleTo(t, collectDuration, Vector3.zero, 0f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler((tran) =>
		{
			chest.SetActive(false);
			tran.localScale = scale;
		});
		
		// A chest opened and freed earlier may come back from the pool.
		EndOfLevelChest dropped = chestPrefab.GetNext() as EndOfLevelChest;
		chests.Remove(dropped);
		chests.Add(dropped);
		dropped.DropInLevel(this, data, dropArea.RandomInBounds(), null);
		
		display.Show(chests.Count.ToString());
	}
}
