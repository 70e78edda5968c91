/*
 * One price tier for a single attachment type, which sells every clothing piece of that type a
 * fixed number of times, with duplicates set per rarity. It tracks per-item purchase counts, picks
 * the next item to offer by weighting rarities and duplicate levels by what is still left, and
 * prices each purchase from an arithmetic series whose sum over all purchases approximates
 * coinMax. Load must run before any other call, because it builds the item arrays and the save
 * file.
 */
using UnityEngine;

public class ClothingStoreTier : ScriptableObject
{
	public const string timesPurchasedKey = "_timesPurchased";
	public const string shownItemKey = "_currentItem";
	public const string refreshTimeKey = "_refreshTime";
	public const string saveFileSuffix = "_stuff";

	public AttachmentType type;

	public int coinMax;
	public int costIncrement;

	public int[] commonDuplicates;
	public int[] uncommonDuplicates;
	public int[] rareDuplicates;

	public ClothingTierMilestone[] milestones;

	public int timesPurchased { get; protected set; }
	public int currentItemId { get; protected set; }
	public int coins { get; protected set; }

	public bool canPurchase { get { return coins <= ProgressKeeper.coins; } }
	/// <summary>
	/// The tier is exhausted once purchases reach the total given by TotalClothing.
	/// </summary>
	public bool available { get {return timesPurchased < _totalItems; } }

	protected ClothingTierItem[] _commonItems;
	protected ClothingTierItem[] _uncommonItems;
	protected ClothingTierItem[] _rareItems;

	protected ClothingCollection _collection;

	protected int _totalItems;

	protected ObfuscatedFile _saveFile;
	protected bool _dirty;

	public void Load (bool fromPrefs = false)
	{
		// load from file?

		if (_saveFile == null)
		{
			_saveFile = new ObfuscatedFile(name + saveFileSuffix);
		}

		ObfuscatedFile file = fromPrefs ? null : _saveFile;

		// The item arrays mirror the wardrobe collection for this type, with one entry per piece
		// in the same order.
		_collection = GetCollection(ProgressKeeper.wardrobe);
		_totalItems = TotalClothing(_collection);

		_commonItems = new ClothingTierItem[_collection.common.Length];
		_uncommonItems = new ClothingTierItem[_collection.uncommon.Length];
		_rareItems = new ClothingTierItem[_collection.rare.Length];

		for (int i = 0; i < _commonItems.Length; i++)
		{
			_commonItems[i] = new ClothingTierItem(name, _collection.common[i].id, file);
		}

		for (int i = 0; i < _uncommonItems.Length; i++)
		{
			_uncommonItems[i] = new ClothingTierItem(name, _collection.uncommon[i].id, file);
		}

		for (int i = 0; i < _rareItems.Length; i++)
		{
			_rareItems[i] = new ClothingTierItem(name, _collection.rare[i].id, file);
		}

		// load from prefs?
		if (file == null)
		{
			timesPurchased = ObfuscatedPrefs.GetInt(name + timesPurchasedKey, 0);
			currentItemId = ObfuscatedPrefs.GetInt(name + shownItemKey, -1);
			_dirty = true;
		}
		else
		{
			timesPurchased = file.GetInt(name + timesPurchasedKey, 0);
			currentItemId = file.GetInt(name + shownItemKey, -1);
		}

		// If no item was stored, a fresh one is chosen, which also marks the tier dirty.
		if (currentItemId == -1)
			Refresh();

		SetValues();
	}

	public void Save(bool saveFile)
	{
		// An unchanged tier skips every write, including its items' counts.
		if (!_dirty)
			return;

		_dirty = false;

		_saveFile.SetInt(name + timesPurchasedKey, timesPurchased);
		_saveFile.SetInt(name + shownItemKey, currentItemId);

		for (int i = 0; i < _commonItems.Length; i++)
		{
			_commonItems[i].Save(name, _saveFile);
		}

		for (int i = 0; i < _uncommonItems.Length; i++)
		{
			_uncommonItems[i].Save(name, _saveFile);
		}

		for (int i = 0; i < _rareItems.Length; i++)
		{
			_rareItems[i].Save(name, _saveFile);
		}

		if (saveFile)
			_saveFile.Save();
	}

	public void Repair()
	{
		// Each item may be bought once plus once per duplicate level; with two common duplicate
		// levels, a common is capped at 3.
		int commonPurchaseMax = commonDuplicates.Length + 1;
		int uncommonPurchaseMax = uncommonDuplicates.Length + 1;
		int rarePurchaseMax = rareDuplicates.Length + 1;
		int purchases = 0;

		for (int i = 0; i < _commonItems.Length; i++)
		{
			_commonItems[i].Repair(commonPurchaseMax);
			purchases += _commonItems[i].purchaseCount;
		}

		for (int i = 0; i < _uncommonItems.Length; i++)
		{
			_uncommonItems[i].Repair(uncommonPurchaseMax);
			purchases += _uncommonItems[i].purchaseCount;
		}

		for (int i = 0; i < _rareItems.Length; i++)
		{
			_rareItems[i].Repair(rarePurchaseMax);
			purchases += _rareItems[i].purchaseCount;
		}

		bool refresh = false;

		// Purchases are recounted from the repaired items; a mismatch, or a current id missing
		// from the wardrobe, forces a new choice.
		if (timesPurchased != purchases)
		{
			Debug.LogWarning(name + " inequality in times purchased: " + timesPurchased + ": " + purchases);
			timesPurchased = purchases;
			refresh = true;
		}

		if (ProgressKeeper.wardrobe[currentItemId] == null)
		{
			Debug.LogWarning(name + " current item was screwed up: " + currentItemId);
			refresh = true;
		}

		if (refresh)
			Refresh();
	}

	public void Refresh()
	{
		ChooseItem();
		_dirty = true;
	}

	public void Reset()
	{
		timesPurchased = 0;

		for (int i = 0; i < _commonItems.Length; i++)
		{
			_commonItems[i].Reset();
		}

		for (int i = 0; i < _uncommonItems.Length; i++)
		{
			_uncommonItems[i].Reset();
		}

		for (int i = 0; i < _rareItems.Length; i++)
		{
			_rareItems[i].Reset();
		}

		_dirty = true;
	}

	public ClothingData[] PurchaseItem(bool seen)
	{
		// The first returned entry decides which item's count is raised; the price is then
		// recomputed from the new total.
		ClothingData[] attachments = ProgressKeeper.PurchaseClothingTier(this, seen);
		timesPurchased ++;

		ClothingTierItem[] array;
		switch (attachments[0].rarity)
		{
			case AttachmentRarity.COMMON: array = _commonItems; break;
			case AttachmentRarity.UNCOMMON: array = _uncommonItems; break;
			default : array = _rareItems; break;
		}

		ClothingTierItem item = null;
		for (int i = 0; i < array.Length; i++)
		{
			if (attachments[0].id != array[i].id) continue;
			item = array[i];
			break;
		}

		if (item != null)
			item.OnPurchased();
		else
			Debug.LogWarning(name + " attempting to purchase item not in set: " + attachments[0].displayName);

		SetValues();
		_dirty = true;

		return attachments;
	}

	public int PurchaseCount(ClothingData data)
	{
		ClothingTierItem[] array;
		switch (data.rarity)
		{
			case AttachmentRarity.COMMON: array = _commonItems; break;
			case AttachmentRarity.UNCOMMON: array = _uncommonItems; break;
			default : array = _rareItems; break;
		}

		int id = data.id;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].id != id) continue;
			return array[i].purchaseCount;
		}

		return 0;
	}

	protected void ChooseItem()
	{
		// check milestones first

		ClothingTierMilestone milestone = null;
		// Takes the first milestone in array order whose purchase threshold is still above the
		// total. Example: with thresholds 3 and 6 and 4 purchases, the second is picked; once
		// every threshold is passed, the whole remaining pool is used.
		for (int i = 0; i < milestones.Length; i++)
		{
			if (milestones[i].purchases <= timesPurchased)
				continue;
			milestone = milestones[i];
			break;
		}

		if (milestone != null)
		{
			ChooseItemFromMilestone(milestone);
		}
		else
		{
			ChooseItemFromRemaining();
		}
	}

	protected void SetValues()
	{
		// Example: coinMax 1000, costIncrement 10 and 5 total items give a base of 180, so
		// successive prices are 180, 190, 200, 210 and 220, summing to 1000.
		coins = MinPackageAmount(_totalItems) + timesPurchased * costIncrement;
	}

	protected void ChooseItemFromMilestone(ClothingTierMilestone m)
	{
		// Commons fill whatever the milestone does not reserve for uncommons and rares: 5
		// purchases with 1 of each leaves 3 commons.
		int commonTarget = m.purchases - (m.rares + m.uncommons);
		AttachmentRarity rarity = ChooseRarity(commonTarget, m.uncommons, m.rares);

		switch (rarity)
		{
			case AttachmentRarity.COMMON: currentItemId = ChooseItemFromRarity(_commonItems, commonTarget, m.commonDuplicates); break;
			case AttachmentRarity.UNCOMMON: currentItemId = ChooseItemFromRarity(_uncommonItems, m.uncommons, m.uncommonDuplicates); break;
			case AttachmentRarity.RARE: currentItemId = ChooseItemFromRarity(_rareItems, m.rares, m.rareDuplicates); break;
		}
	}

	protected void ChooseItemFromRemaining ()
	{
		int commonTarget = RarityTotal(_collection.common.Length, commonDuplicates);
		int uncommonTarget = RarityTotal(_collection.uncommon.Length, uncommonDuplicates);
		int rareTarget = RarityTotal(_collection.rare.Length, rareDuplicates);
		AttachmentRarity rarity = ChooseRarity(commonTarget, uncommonTarget, rareTarget);

		switch (rarity)
		{
			case AttachmentRarity.COMMON: currentItemId = ChooseItemFromRarity(_commonItems, commonTarget, commonDuplicates); break;
			case AttachmentRarity.UNCOMMON: currentItemId = ChooseItemFromRarity(_uncommonItems, uncommonTarget, uncommonDuplicates); break;
			case AttachmentRarity.RARE: currentItemId = ChooseItemFromRarity(_rareItems, rareTarget, rareDuplicates); break;
		}
	}

	protected AttachmentRarity ChooseRarity(int commonTarget, int uncommonTarget, int rareTarget)
	{
		int commons = CountPurchased(_commonItems);
		int uncommons = CountPurchased(_uncommonItems);
		int rares = CountPurchased(_rareItems);

		// Each rarity is weighted by how many of its purchases are left. Example: targets 3, 1, 1
		// with 2, 1, 0 bought give weights 1, 0, 1, so pick 0 is common and pick 1 is rare. When
		// nothing is left the total is zero, Random.Range returns 0, and the result falls through
		// to RARE.
		int commonDecimal = Mathf.Max(commonTarget - commons, 0);
		int uncommonDecimal = Mathf.Max(uncommonTarget - uncommons, 0);
		int rareDecimal = Mathf.Max(rareTarget - rares, 0);

		int total = commonDecimal + uncommonDecimal + rareDecimal;
		int pick = UnityEngine.Random.Range(0, total);

		pick -= commonDecimal;
		if (pick < 0) // common
			return AttachmentRarity.COMMON;

		pick -= uncommonDecimal;
		if (pick < 0) // uncommon
			return AttachmentRarity.UNCOMMON;

		return AttachmentRarity.RARE;
	}

	protected int ChooseItemFromRarity(ClothingTierItem[] items, int target, int[] duplicates)
	{
		// Bag k collects the extra copies, beyond the first, of items bought exactly k+2 times;
		// duplicates[k] items may end at k+2 copies, each adding k+1 extras.
		int[] bag = new int[duplicates.Length];
		int total = target;

		// dupe bag calculation
		for (int i = 0; i < items.Length; i++)
		{
			int count = items[i].purchaseCount;
			// total ends as the number of purchases still left for this rarity.
			total -= count;
			count -= 2;

			if (count < 0) continue;
			if (count >= bag.Length) continue;

			bag[count] += count + 1;
		}

		// balance out bags
		for (int i = 0; i < duplicates.Length; i++)
		{
			// Each bag becomes the extras still allowed at its level. Example: counts 2, 1, 0, 0
			// with duplicates [1] and target 5: the item bought twice puts 1 into bag 0, balancing
			// leaves 0, total is 2, and so one of the two unbought items is drawn.
			bag[i] = Mathf.Max(duplicates[i] * (i + 1) - bag[i], 0);
		}

		// pick out a duplicate bag
		int getCount = UnityEngine.Random.Range(0, total);
		int purchaseCount = -1;

		for (int i = 0; i < bag.Length; i++)
		{
			getCount -= bag[i];
			if (getCount >= 0) continue;
			purchaseCount = i;
			break;
		}

		// out of bags, get one of the first bag we can find
		purchaseCount ++;
		int get = 0;
		// If no item has the wanted count, the count steps down until one does or it reaches zero.
		while (get == 0)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].purchaseCount != purchaseCount)
					continue;
				get ++;
			}

			if (purchaseCount == 0)
				break;

			if (get == 0)
				purchaseCount --;
		}

		int pick = UnityEngine.Random.Range(0, get);
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].purchaseCount != purchaseCount)
				continue;

			if (pick > 0)
				pick --;
			else
				return items[i].id;
		}

		// Reached only when no item has the chosen count; any item of the rarity is returned
		// instead.
		Debug.LogWarning(name + " couldn't find item for some reason");
		return items[UnityEngine.Random.Range(0, items.Length)].id;
	}

	protected int CountPurchased(ClothingTierItem[] c)
	{
		int count = 0;
		for (int i = 0; i < c.Length; i++)
		{
			count += c[i].purchaseCount;
		}

		return count;
	}

	protected int MinPackageAmount(int total)
	{
		float amount = coinMax;
		amount -= (total - 1) * costIncrement * total * 0.5f;
		// The base price is (coinMax − increment·total·(total−1)/2) / total, rounded to the
		// nearest multiple of 5.
		return Mathf.RoundToInt(amount / total / 5f) * 5;
	}

	protected int TotalClothing (ClothingCollection c)
	{
		return RarityTotal(c.common.Length, commonDuplicates) + RarityTotal(c.uncommon.Length, uncommonDuplicates) + RarityTotal(c.rare.Length, rareDuplicates);
	}

	/// <summary>
	/// Example: 10 pieces with duplicates [3, 1] give 10 + 3·1 + 1·2 = 15 purchases; null
	/// duplicates count each piece once.
	/// </summary>
	protected int RarityTotal(int baseCount, int[] duplicates)
	{
		int mult = baseCount;
		if (duplicates == null)
			return mult;

		for (int i = 0; i < duplicates.Length; i++)
		{
			mult += duplicates[i] * (i + 1);
		}

		return mult;
	}

	protected ClothingCollection GetCollection(Wardrobe w)
	{
		// Any type other than the first three maps to skins.
		switch (type)
		{
			case AttachmentType.HAT: return w.hats;
			case AttachmentType.TORSO: return w.torsos;
			case AttachmentType.ACCESSORY: return w.accessories;
			default : return w.skins;
		}
	}

	protected int GetPrice(int minPackageAmount, int purchases)
	{
		return minPackageAmount + purchases * costIncrement;
	}
}
