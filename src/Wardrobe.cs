/*
 * An asset loaded from Resources that holds the four clothing collections, the collector sets and
 * a clothing image texture, and tracks player progress on top of them. LoadProgress must run
 * before the indexer, SaveProgress, Clear, GiveAllClothes or Repair, because it builds the id
 * dictionary, the ten outfits and the team info they use. Progress is read from a named save file
 * or, on request, from the prefs store. SaveProgress always writes into that file. A daily outfit,
 * picked at random from the collector sets, changes at local midnight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Wardrobe : ScriptableObject
{
	public const string path = "Clothing/Wardrobe";
	
	public const string saveFileName = "tourettesGuy";
	
	public const string dailyOutfitKey = "dOutfit";
	
	public const string dailyOutfitTimeKey = "dOTime";
	
	public const int dailyOutfitChangeRate = 86400;

	// Lists of each clothing type
	[SerializeField, HideInInspector]
	protected ClothingCollection _hats,
								 _torsos,
								 _accessories,
								 _skins;
	
	[SerializeField, HideInInspector]
	protected CollectorSet[] _collectorSets;
	
	[SerializeField, HideInInspector]
	protected Texture2D _clothingImages;
	
	protected ObfuscatedFile _saveFile;
	
	/// <summary>
	/// Picked with the int overload of Random.Range, which excludes its upper bound, so picked
	/// values index _collectorSets.
	/// </summary>
	protected int _dailyOutfitIndex;
	
	// Dictionary of clothes using their id as a key
	protected Dictionary<int, ClothingData> _clothes;
	
	/// <summary>
	/// Raised by AcquireDailyOutfit with the items it has just acquired.
	/// </summary>
	public event Action<ClothingData[]> onDailyOutfitPurchased;

	// Getters
	public ClothingCollection hats { get { return _hats; } }
	
	public ClothingCollection torsos { get { return _torsos; } }
	
	public ClothingCollection accessories { get { return _accessories; } }
	
	public ClothingCollection skins { get { return _skins; } }

	public CollectorSet[] collectorSets { get { return _collectorSets; } }
	
	public Texture2D clothingImages { get { return _clothingImages; } }
	
	// Player info
	public PenguinCustomizationInfo[] outfits { get; protected set; }
	
	public PenguinTeamInfo teamInfo { get; protected set; }
	
	public CollectorSet dailyOutfit {
		get {
			return collectorSets[_dailyOutfitIndex];
		}
	}
	
	public DateTime nextOutfitTime { get; protected set; }

	public TimeSpan nextOutfitCountdown {
		get {
			// Uses local time and turns negative once nextOutfitTime has passed.
			return nextOutfitTime.Subtract (DateTime.Now);
		}
	}
	
	// Totals
	public int totalClothes {
		get {
			return hats.totalItems + torsos.totalItems + accessories.totalItems + skins.totalItems;
		}
	}
	
	public int uniqueClothes {
		get {
			return hats.uniqueItems + torsos.uniqueItems + accessories.uniqueItems + skins.uniqueItems;
		}
	}
	
	public int totalCommons {
		get {
			return hats.totalCommons + torsos.totalCommons + accessories.totalCommons + skins.totalCommons;
		}
	}
	
	public int totalUncommons {
		get {
			return hats.totalUncommons + torsos.totalUncommons + accessories.totalUncommons + skins.totalUncommons;
		}
	}
	
	public int totalRares {
		get {
			return hats.totalRares + torsos.totalRares + accessories.totalRares + skins.totalRares;
		}
	}
	
	public int uniqueCommons {
		get {
			return hats.uniqueCommons + torsos.uniqueCommons + accessories.uniqueCommons + skins.uniqueCommons;
		}
	}
	
	public int uniqueUncommons {
		get {
			return hats.uniqueUncommons + torsos.uniqueUncommons + accessories.uniqueUncommons + skins.uniqueUncommons;
		}
	}
	
	public int uniqueRares {
		get {
			return hats.uniqueRares + torsos.uniqueRares + accessories.uniqueRares + skins.uniqueRares;
		}
	}
	
	// Get by id
	public ClothingData this[int id] {
		get {
			// Unknown ids give null instead of throwing; CollectorSet relies on this to treat
			// unused slots as empty.
			if (!_clothes.ContainsKey (id)) {
				return null;
			}
			
			return _clothes[id];
		}
	}
	
	// Load
	public static Wardrobe Load ()
	{
		Wardrobe w = Resources.Load (path) as Wardrobe;
		
		return w;
	}
	
	// Load progress
	public void LoadProgress (bool fromPrefs = false)
	{	
		// The file object is made once and reused by every later load and save.
		if (_saveFile == null) {
			_saveFile = new ObfuscatedFile(saveFileName);
		}

		// With fromPrefs, a null file is passed down so each loader reads the prefs store instead,
		// and the next SaveProgress moves that data into the file.
		ObfuscatedFile file = fromPrefs ? null: _saveFile;
		
		// The dictionary is rebuilt on each load. Because items are added with Add, an id that
		// appears twice in any collection throws ArgumentException.
		_clothes = new Dictionary<int, ClothingData>();
		LoadClothingCollection (_hats, file);
		LoadClothingCollection (_torsos, file);
		LoadClothingCollection (_accessories, file);
		LoadClothingCollection (_skins, file);

		// Build outfits
		outfits = new PenguinCustomizationInfo[10];
		for (int i=0; i<outfits.Length; i++) {
			// Each outfit is tied to its slot index, and SaveProgress saves it under the same
			// index.
			outfits[i] = new PenguinCustomizationInfo(i, file);
		}
		
		teamInfo = new PenguinTeamInfo(file);
		
		if (file == null) {
			_dailyOutfitIndex = ObfuscatedPrefs.GetInt (dailyOutfitKey, 0);
			// A missing time defaults to the earliest DateTime, so UpdateDailyOutfit treats it as
			// expired and picks a new outfit.
			nextOutfitTime = ObfuscatedPrefs.GetDateTime(dailyOutfitTimeKey, new DateTime(0L));
		} else {
			_dailyOutfitIndex = file.GetInt (dailyOutfitKey, 0);
			nextOutfitTime = file.GetDateTime(dailyOutfitTimeKey, new DateTime(0L));
		}
		
		UpdateDailyOutfit();
	}
	
	public void SaveProgress (bool saveFile = false)
	{		
		// Clothing items write only when dirty, but outfits, team info and the daily outfit keys
		// are written on every call.
		foreach (ClothingData c in _clothes.Values) {
			c.Save(_saveFile);
		}
		
		for (int i=0; i<outfits.Length; i++) {
			outfits[i].Save(i, _saveFile);
		}
		
		teamInfo.Save(_saveFile);
		
		_saveFile.SetInt (dailyOutfitKey, _dailyOutfitIndex);
		_saveFile.SetDateTime (dailyOutfitTimeKey, nextOutfitTime);

		if (saveFile) {
			// Values are set on the file object on every call, but the file's own Save runs only
			// when saveFile is true.
			_saveFile.Save();
		}
	}
	
	// Clear
	public void Clear ()
	{
		// Only clothing counts and outfits are reset; team info and the daily outfit stay as they
		// are.
		foreach (ClothingData c in _clothes.Values) {
			c.Clear();
		}
		
		for (int i=0; i<outfits.Length; i++) {
			outfits[i].Clear();
		}
	}
	
	// Give all the clothes
	public void GiveAllClothes ()
	{
		foreach (ClothingData c in _clothes.Values) {
			// Each call adds one copy of every item, so calling it twice gives owned 2 for an item
			// that had none.
			c.Acquire();
		}
	}
	
	// Load clothes
	public void LoadClothingCollection (ClothingCollection c, ObfuscatedFile file)
	{
		for (int i=0; i<c.common.Length; i++) {
			// The item is registered before its counts are read.
			_clothes.Add (c.common[i].id, c.common[i]);
			c.common[i].Load(file);
		}
		
		for (int i=0; i <c.uncommon.Length; i++) {
			_clothes.Add (c.uncommon[i].id, c.uncommon[i]);
			c.uncommon[i].Load(file);
		}
		
		for (int i=0; i<c.rare.Length; i++) {
			_clothes.Add (c.rare[i].id, c.rare[i]);
			c.rare[i].Load(file);
		}
	}
	
	// Pick a new daily outfit when the current one has expired
	public void UpdateDailyOutfit ()
	{
		DateTime current = DateTime.Now;

		// At 18:00 with the next change set for the coming midnight, the countdown is 6 hours and
		// nothing changes. A stored time more than a day ahead, as after the device clock moves
		// backwards, forces a new pick.
		if (current > nextOutfitTime || nextOutfitCountdown.TotalDays > 1) {
			_dailyOutfitIndex = UnityEngine.Random.Range(0, _collectorSets.Length);
			// The next change is set to the start of tomorrow's local date, so the outfit changes
			// at midnight and not 24 hours after the pick.
			nextOutfitTime = new DateTime(current.Year, current.Month, current.Day).AddDays(1);
		}
	}
	
	
	// Acquire the daily outfit
	public void AcquireDailyOutfit ()
	{
		CollectorSet o = collectorSets[_dailyOutfitIndex];
		// Only the hat, torso and accessory are acquired and reported here; the skin slot is left
		// as it is.
		List<ClothingData> clothes = new List<ClothingData>(3);
		
		if (o.hat != null) {
			o.hat.Acquire ();		
			clothes.Add (o.hat);
		}

		if (o.torso != null) {
			o.torso.Acquire ();
			clothes.Add (o.torso);
		}
		
		if (o.accessory != null) {
			o.accessory.Acquire ();
			clothes.Add (o.accessory);
		}
		
		// A new set is picked at once, but nextOutfitTime is not moved, so the new set is offered
		// until the same midnight.
		_dailyOutfitIndex = UnityEngine.Random.Range(0, _collectorSets.Length);
		
		GRAnalytics.DailyOutfitPurchased(o.name);
		
		if (onDailyOutfitPurchased != null) {
			onDailyOutfitPurchased (clothes.ToArray());
		}
	}
	

	// Fix equipped counts and outfits that are out of sync
	public void Repair ()
	{
		// Counts how many unlocked outfits wear each item id, then sets every item's equipped
		// count to that number.
		Dictionary<int, int> equippedDict = new Dictionary<int, int>(_clothes.Count);
		
		// Count equipped
		for (int i=0; i<outfits.Length; i++) {
			// Locked outfits are emptied and add nothing to the counts.
			if (!outfits[i].unlocked) {
				if (outfits[i].hat != null) {
					Debug.LogWarning(outfits[i].name + ": " + outfits[i].hat.displayName + ": is locked");
					outfits[i].hat = null;
				}

				if (outfits[i].torso != null) {
					Debug.LogWarning(outfits[i].name + ": " + outfits[i].torso.displayName + ": is locked");
					outfits[i].torso = null;
				}
				
				if (outfits[i].accessory != null) {
					Debug.LogWarning(outfits[i].name + ": " + outfits[i].accessory.displayName + ": is locked");
					outfits[i].accessory = null;
				}
				
				if (outfits[i].skin != null) {
					Debug.LogWarning(outfits[i].name + ": " + outfits[i].skin.displayName + ": is locked");
					outfits[i].skin = null;
				}
			} else {
				ClothingData o_hat = outfits[i].hat;
				ClothingData o_torso = outfits[i].torso;
				ClothingData o_accessory = outfits[i].accessory;
				ClothingData o_skin = outfits[i].skin;
				
				if (o_hat != null) {
					if (!equippedDict.ContainsKey(o_hat.id)) {
						equippedDict.Add(o_hat.id, 1);
					} else {
						equippedDict[o_hat.id]++;
					}
				}
				
				if (o_torso != null) {
					if (!equippedDict.ContainsKey(o_torso.id)) {
						equippedDict.Add (o_torso.id, 1);
					} else {
						equippedDict[o_torso.id]++;
					}
				}
				
				if (o_accessory != null) {
					if (!equippedDict.ContainsKey(o_accessory.id)) {
						equippedDict.Add(o_accessory.id, 1);
					} else {
						equippedDict[o_accessory.id]++;
					}	
				}
				
				if (o_skin != null) {
					if (!equippedDict.ContainsKey(o_skin.id)) {
						equippedDict.Add (o_skin.id, 1);
					} else {
						equippedDict[o_skin.id]++;
					}
				}
			}
		}
		
		foreach (KeyValuePair<int, ClothingData> kpair in _clothes) {
			// If it isn't there, then it is 0.
			int e = 0;
			
			ClothingData cloth = kpair.Value;
			
			// An id missing from the counts means no outfit wears the item, so its equipped count
			// becomes 0.
			if (equippedDict.ContainsKey(cloth.id)) {
				e = equippedDict[cloth.id];
			}
			
			cloth.SetEquipped (e);
			
			if (cloth.equipped <= cloth.owned) {
				continue;
			}
			
			// With owned 1 and the item worn in outfits 2 and 5, sparesExist is 1: the loop
			// removes it from outfit 2 and stops before outfit 5.
			int sparesExist = cloth.equipped - cloth.owned;
			
			for (int i=0; i<outfits.Length; i++) {
				if (sparesExist <= 0) {
					break;
				}
				
				bool wasEquipped = false;
				
				// Only the slot that matches the item's type is checked, by reference equality.
				switch (cloth.type) {
					case AttachmentType.HAT:
						if (outfits[i].hat == cloth) {
							outfits[i].hat = null;
							wasEquipped = true;
						}
						break;			
					case AttachmentType.TORSO:
						if (outfits[i].torso == cloth) {
							outfits[i].torso = null;
							wasEquipped = true;
						}
						break;
					case AttachmentType.ACCESSORY:
						if (outfits[i].accessory == cloth) {
							outfits[i].accessory = null;
							wasEquipped = true;
						}
						break;
					case AttachmentType.SKIN:
						if (outfits[i].skin == cloth) {
							outfits[i].skin = null;
							wasEquipped = true;
						}
						break;
				}
				
				if (wasEquipped) {
					sparesExist--;
				}
			}
		}
	}
}
