/*
 * Holds a team name and per-slot penguin outfits (a name plus hat, torso, accessory and skin
 * items) and moves them between memory, a comma-separated string and keyed storage.
 * PenguinCustomizationBase is a plain holder that resolves item IDs through
 * ProgressKeeper.wardrobe. PenguinCustomizationInfo adds per-slot storage keys, equip bookkeeping
 * on every item change, and a dirty flag so that Save writes only after a change. Records are read
 * from a file object, or from the prefs store when the file is null, and Save always writes to a
 * file object.
 */
using UnityEngine;

public class PenguinTeamBase {
	public const int maxNameLength = 20;
	
	public PenguinTeamBase() {
		teamName = "Penguin Team 6";
	}
	
	public PenguinTeamBase(string n) {
		teamName = n;
	}
	
	public string teamName { get; protected set; }
	
	public void Update(string data) {
		teamName = data;
	}
	
	public override string ToString () {
		return teamName;
	}
}

public class PenguinTeamInfo : PenguinTeamBase {
	public const string teamNameKey = "teamName";
	
	/// <summary>
	/// A null file means the name comes from the prefs store instead; either source falls back to a
	/// placeholder prompt when the key is missing.
	/// </summary>
	public PenguinTeamInfo(ObfuscatedFile file) {
		if(file == null) {
			teamName = ObfuscatedPrefs.GetString(teamNameKey, "Tap to Name Team");
		}
		else {
			teamName = file.GetString(teamNameKey, "Tap to Name Team");
		}
	}
	
	public void SetName(string n) {
		teamName = n;
	}
	
	public void Save(ObfuscatedFile file) {
		file.SetString(teamNameKey, teamName);
	}
}

public class PenguinCustomizationBase {
	public const int maxNameLength = 15;
	
	protected string _name;
	protected ClothingData _hat;
	protected ClothingData _torso;
	protected ClothingData _accessory;
	protected ClothingData _skin;
	
	public PenguinCustomizationBase() {
		_name = "anonymous";
		_hat = null;
		_torso = null;
		_accessory = null;
		_skin = null;
		unlocked = false;
	}
	
	public PenguinCustomizationBase(int index) {
		_name = "anonymous";
		_hat = null;
		_torso = null;
		_accessory = null;
		_skin = null;
		// Slots 0 to 4 start unlocked; later slots start locked.
		unlocked = index < 5;
	}
	
	/// <summary>
	/// When data is null, empty or malformed, Update returns early, so the fields keep their
	/// defaults: a null name, no items and locked.
	/// </summary>
	public PenguinCustomizationBase(string data) {
		Update(data);
	}
	
	/// <summary>
	/// The unlocked flag is not set here, so an outfit built from a reward starts locked.
	/// </summary>
	public PenguinCustomizationBase(ChallengeReward r) {
		_name = r.displayName;
		_hat = r.hat;
		_torso = r.torso;
		_accessory = r.accessory;
		_skin = r.skin;
	}
	
	public virtual string name {
		get { return _name; }
		set { _name = value; }
	}
	
	public virtual ClothingData hat {
		get { return _hat; }
		set { _hat = value; }
	}
	
	public virtual ClothingData torso {
		get { return _torso; }
		set { _torso = value; }
	}
	
	public virtual ClothingData accessory {
		get { return _accessory; }
		set {  _accessory = value; }
	}
	
	public virtual ClothingData skin {
		get { return _skin; }
		set {  _skin = value; }
	}
	
	public bool unlocked { get; protected set; }
	
	/// <summary>
	/// Parses the format ToString produces, "name,hatID,torsoID,accID,skinID"; for example
	/// "Pip,3,0,7,2" sets the name to Pip and looks up each ID in the wardrobe. Any field count
	/// other than five, including a name that contains a comma, is logged and ignored. Non-numeric
	/// IDs make int.Parse throw.
	/// </summary>
	public void Update(string data) {
		if(string.IsNullOrEmpty(data))
			return;
		
		string[] items = data.Split(new char[] { ',' });
		if(items.Length != 5) {
			Debug.Log("Bad clothing data length");
			return;
		}
		
		_name = items[0];
		int hatID = int.Parse(items[1]);
		int torsoID = int.Parse(items[2]);
		int accID = int.Parse(items[3]);
		int skinID = int.Parse(items[4]);
		
		_hat = ProgressKeeper.wardrobe[hatID];
		_torso = ProgressKeeper.wardrobe[torsoID];
		_accessory = ProgressKeeper.wardrobe[accID];
		_skin = ProgressKeeper.wardrobe[skinID];
		unlocked = true;
	}
	
	public override string ToString () {
		// A missing item is written as ID 0.
		int hatID = _hat == null ? 0 : _hat.id;
		int torsoID = _torso == null ? 0 : _torso.id;
		int accID = _accessory == null ? 0 : _accessory.id;
		int skinID = _skin == null ? 0 : _skin.id;
		
		return _name + "," + hatID + "," + torsoID + "," + accID + "," + skinID;
	}
}

public class PenguinCustomizationInfo : PenguinCustomizationBase {
	public const string nameKey = "OutfitName_";
	public const string hatKey = "OutfitHat_";
	public const string torsoKey = "OutfitTorso_";
	public const string accessoryKey = "OutfitAcc_";
	public const string skinKey = "OutfitSkin_";
	public const string unlockedKey = "OutfitUnlocked_";
	
	/// <summary>
	/// Set by every change that must reach storage; Save clears it and does nothing while it is
	/// false.
	/// </summary>
	protected bool _dirty;
	
	public PenguinCustomizationInfo(int index, ObfuscatedFile file) {
		if(file == null) {
			LoadFromPrefs(index);
		}
		else {
			LoadFromFile(index, file);
		}
	}
	
	/// <summary>
	/// Only the setter is overridden and the getter stays the base one. Any assignment, even of the
	/// same name, marks the outfit dirty.
	/// </summary>
	public override string name {
		set {
			base.name = value;
			_dirty = true;
		}
	}
	
	/// <summary>
	/// Assigning the current item does nothing. The new item is equipped before the old one is
	/// unequipped, so if Equip refuses, the old item stays on and nothing changes. Assigning null
	/// only unequips the current item. The other three slots follow the same rules.
	/// </summary>
	public override ClothingData hat {
		set {
			if(value == _hat)
				return;
			
			if(value != null) {
				if(!value.Equip())
					return;
			}
			
			if(_hat != null)
				_hat.UnEquip();
			
			_hat = value;
			_dirty = true;
		}
	}
	
	public override ClothingData torso {
		set {
			if(value == _torso)
				return;
			
			if(value != null) {
				if(!value.Equip())
					return;
			}
			
			if(_torso != null)
				_torso.UnEquip();
			
			_torso = value;
			_dirty = true;
		}
	}
	
	public override ClothingData accessory {
		set {
			if(value == _accessory)
				return;
			
			if(value != null) {
				if(!value.Equip())
					return;
			}
			
			if(_accessory != null)
				_accessory.UnEquip();
			
			_accessory = value;
			_dirty = true;
		}
	}
	
	public override ClothingData skin {
		set {
			if(value == _skin)
				return;
			
			if(value != null) {
				if(!value.Equip())
					return;
			}
			
			if(_skin != null)
				_skin.UnEquip();
			
			_skin = value;
			_dirty = true;
		}
	}
	
	/// <summary>
	/// Writing through the name property marks the record dirty, so a loaded record is always
	/// written on the next Save. A missing or empty stored name draws a fresh name from the shared
	/// pool, which marks that name as used.
	/// </summary>
	protected void LoadFromPrefs(int index) {
		name = ObfuscatedPrefs.GetString(nameKey + index, string.Empty);
		if(string.IsNullOrEmpty(name)) {
			name = ProgressKeeper.penguinNames.GetName();
			_dirty = true;
		}
		
		int hatID = ObfuscatedPrefs.GetInt(hatKey + index, 0);
		int torsoID = ObfuscatedPrefs.GetInt(torsoKey + index, 0);
		int accessoryID = ObfuscatedPrefs.GetInt(accessoryKey + index, 0);
		int skinID = ObfuscatedPrefs.GetInt(skinKey + index, 0);
		
		// Items go straight into the backing fields, so loading never calls Equip or UnEquip.
		_hat = ProgressKeeper.wardrobe[hatID];
		_torso = ProgressKeeper.wardrobe[torsoID];
		_accessory = ProgressKeeper.wardrobe[accessoryID];
		_skin = ProgressKeeper.wardrobe[skinID];
		
		unlocked = ObfuscatedPrefs.GetBool(unlockedKey + index, false);
		if(!unlocked && index < 5) {
			Unlock();
		}
		
		_dirty = true;
	}
	
	/// <summary>
	/// Works like LoadFromPrefs but reads a file object; it also leaves the record dirty because
	/// name is assigned through its property.
	/// </summary>
	protected void LoadFromFile(int index, ObfuscatedFile file) {
		name = file.GetString(nameKey + index, string.Empty);
		if(string.IsNullOrEmpty(name)) {
			name = ProgressKeeper.penguinNames.GetName();
			_dirty = true;
		}
		
		int hatID = file.GetInt(hatKey + index, 0);
		int torsoID = file.GetInt(torsoKey + index, 0);
		int accessoryID = file.GetInt(accessoryKey + index, 0);
		int skinID = file.GetInt(skinKey + index, 0);
		
		_hat = ProgressKeeper.wardrobe[hatID];
		_torso = ProgressKeeper.wardrobe[torsoID];
		_accessory = ProgressKeeper.wardrobe[accessoryID];
		_skin = ProgressKeeper.wardrobe[skinID];
		
		unlocked = file.GetBool(unlockedKey + index, false);
		if(!unlocked && index < 5) {
			Unlock();
		}
	}
	
	/// <summary>
	/// Writes all six keys for the given slot, e.g. index 2 writes "OutfitName_2" through
	/// "OutfitUnlocked_2".
	/// </summary>
	public void Save(int index, ObfuscatedFile file) {
		if(!_dirty)
			return;
		
		_dirty = false;
		
		file.SetString(nameKey + index, name);
		
		int hatID = _hat == null ? 0 : _hat.id;
		int torsoID = _torso == null ? 0 : _torso.id;
		int accID = _accessory == null ? 0 : _accessory.id;
		int skinID = _skin == null ? 0 : _skin.id;
		
		file.SetInt(hatKey + index, hatID);
		file.SetInt(torsoKey + index, torsoID);
		file.SetInt(accessoryKey + index, accID);
		file.SetInt(skinKey + index, skinID);
		
		file.SetBool(unlockedKey + index, unlocked);
	}
	
	/// <summary>
	/// Drops all four items without calling UnEquip on them; the name and the unlock state stay as
	/// they are.
	/// </summary>
	public void Clear() {
		_hat = null;
		_torso = null;
		_accessory = null;
		_skin = null;
		_dirty = true;
	}
	
	/// <summary>
	/// Compares by reference on all four slots, so a set with a null slot needs that slot to be
	/// empty.
	/// </summary>
	public bool CollectorSetComplete(CollectorSet set) {
		if(_hat != set.hat)
			return false;
		
		if(_torso != set.torso)
			return false;
		
		if(_accessory != set.accessory)
			return false;
		
		if(_skin != set.skin)
			return false;
		
		return true;
	}
	
	public void Unlock() {
		unlocked = true;
		_dirty = true;
	}
	
	/// <summary>
	/// Only marks the record dirty, so the next Save rewrites it under whatever index the caller
	/// passes.
	/// </summary>
	public void OnMoved() {
		_dirty = true;
	}
}
