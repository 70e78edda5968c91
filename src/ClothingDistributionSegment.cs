/*
 * Tracks, per segment index, how often each listed clothing id has been handed out, and picks
 * uniformly among the ids still below a target count. Counts load lazily from saved preferences on
 * first use, with a one-time repair pass for installs reporting version 1.0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ClothingDistributionSegment
{
	public const string collectedCountBase = "_collectCount_";
	public const string repairedKey = "_repaired";

	[SerializeField][HideInInspector] protected List<int> _clothingIds;
	
	protected int[] _collectCounts;

	/// <summary>
	/// Eligible entries have counts below targetCount; with counts [1,0,2] and target 1, only index
	/// 1 qualifies. Returns -1 when none qualify. Otherwise it bumps the chosen count and saves it
	/// under a key such as "0_collectCount_1" for ind 0.
	/// </summary>
	public int GetItemId(int ind, int targetCount)
	{
		if(_collectCounts == null) Load(ind);
		
		int commonestCount = 0;
		for(int i = 0; i < _collectCounts.Length; ++i)
		{
			if(_collectCounts[i] >= targetCount) continue;
			++commonestCount;
		}

		if(commonestCount == 0)
			return -1;

		int randInt = Random.Range(0, commonestCount);
		int id = 0;
		for(int i = 0; i < _collectCounts.Length; ++i)
		{
			if(_collectCounts[i] >= targetCount) continue;
			
			if(randInt > 0)
				--randInt;
			else
			{
				id = i;
				break;
			}
		}

		_collectCounts[id]++;
		ObfuscatedPrefs.SetInt(ind + collectedCountBase + id, _collectCounts[id]);
		
		return _clothingIds[id];
	}
	
	/// <summary>
	/// Skipped above 200000 total coins. Each zero count is set to owned minus times purchased,
	/// clamped to 0–1, so owned 2 and bought once gives 1. Needs Load to have filled
	/// _collectCounts.
	/// </summary>
	public void Repair(int ind)
	{
		if(ProgressKeeper.totalCoins > 200000)
			return;

		for(int i = 0; i < _clothingIds.Count; ++i)
		{
			ClothingData cloth = ProgressKeeper.wardrobe[_clothingIds[i]];
			if(_collectCounts[i] != 0) continue;

			int times = ProgressKeeper.clothingStore.TimesClothingPurchased(cloth);
			_collectCounts[i] = Mathf.Clamp(cloth.owned - times, 0, 1);
			if(_collectCounts[i] != 0)
			{
				ObfuscatedPrefs.SetInt(ind + collectedCountBase + i, _collectCounts[i]);
				Debug.Log("Repaired clothing: " + cloth.displayName + ": " + times + ": " + _collectCounts[i]);
			}
		}
	}

	protected void Load(int ind)
	{
		_collectCounts = new int[_clothingIds.Count];
		for(int i = 0; i < _collectCounts.Length; ++i)
			_collectCounts[i] = ObfuscatedPrefs.GetInt(ind + collectedCountBase + i, 0);

		if(ProgressKeeper.installVersion == "1.0"
		   && PlayerPrefs.GetInt(ind + repairedKey, 0) == 0)
		{
			PlayerPrefs.SetInt(ind + repairedKey, 1);
			Repair(ind);
		}
	}
}
