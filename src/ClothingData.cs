/*
 * Holds one clothing item's fixed description, copied from a PenguinAttachment, together with the
 * player's owned and equipped counts. Each method that changes a count marks the item dirty, and
 * Save writes both counts only while that mark is set. Load reads from the given file or, when it
 * is null, from the prefs store.
 */
using UnityEngine;

[System.Serializable]
public class ClothingData
{
	public const string clothingPath = "Clothing/";
	
	// Saving
	public const string ownedKey = "own";
	/// <summary>
	/// Keys end in the decimal id, so id 12 is stored under "own12" and "equ12".
	/// </summary>
	public const string equippedKey = "equ";

	[SerializeField, HideInInspector]
	public int id;
	[SerializeField, HideInInspector]
	public AttachmentType type;
	[SerializeField, HideInInspector]
	public AttachmentRarity rarity;
	[SerializeField, HideInInspector]
	public string displayName;
	[SerializeField, HideInInspector]
	public string description;
	[SerializeField, HideInInspector]
	public Rect imageRect;
	/// <summary>
	/// GetClothing appends this name to the Clothing/ resource folder to find the asset.
	/// </summary>
	[SerializeField, HideInInspector]
	protected string _clothingName;
	
	// Dirty flag
	protected bool _dirty;
	
	// Constructor
	public ClothingData (PenguinAttachment s)
	{
		id = s.id;
		type = s.type;
		rarity = s.rarity;
		displayName = s.displayName;
		description = s.description;
		imageRect = s.imageRect;
		
		_clothingName = s.name;
	}
	
	// Get the name
	public string clothingName {
		get {
			return _clothingName;
		}
	}
	
	// Owned
	public int owned {
		get;
		protected set;
	}
	
	// Equipped
	public int equipped {
		get;
		protected set;
	}
	
	// Available
	public int available {
		get {
			// This can go negative, because SetEquipped and loaded values are not held to equipped
			// ≤ owned.
			return owned - equipped;
		}
	}
	
	// Save
	public void Save (ObfuscatedFile file)
	{
		// The flag is cleared before writing, so a second Save with no change in between writes
		// nothing.
		if (!_dirty) {
			return;
		}
		
		_dirty = false;
			
		file.SetInt(ownedKey + id, owned);
		file.SetInt(equippedKey + id, equipped);
	}
	
	// Load
	public void Load (ObfuscatedFile file)
	{
		if (file == null) {
			owned = ObfuscatedPrefs.GetInt (ownedKey+id, 0);
			equipped = ObfuscatedPrefs.GetInt (equippedKey+id, 0);
			// Values read from the prefs store are not in the file yet; setting the dirty flag
			// makes the next Save copy them into it.
			_dirty = true;
		} else {	
			owned = file.GetInt (ownedKey+id, 0);
			equipped = file.GetInt (equippedKey+id, 0);
		}
	}
	
	// Get the clothing asset
	public PenguinAttachment GetClothing ()
	{
		string path = clothingPath + _clothingName;
		// A missing resource gives null here, and the GetComponent call then throws.
		return (Resources.Load (path) as GameObject).GetComponent<PenguinAttachment>();
	}
	
	public bool Equip ()
	{
		// Equip works only while a spare owned copy exists. With owned 2 and equipped 2 it returns
		// false and changes nothing.
		if (equipped >= owned) {
			return false;
		}
		
		_dirty = true;
		equipped++;
		return true;
	}
	
	public bool UnEquip ()
	{
		// Refusing at zero keeps this path from taking equipped below 0.
		if (equipped == 0) {
			return false;
		}

		_dirty = true;
		equipped--;
		return true;
	}
	
	// Acquire another one of these
	public void Acquire ()
	{
		_dirty = true;
		
		owned++;
	}
	
	// Clear
	public void Clear ()
	{
		_dirty = true;

		owned = 0;
		equipped = 0;
	}
	
	// Repair the equipped count
	public void SetEquipped (int e)
	{
		// Wardrobe.Repair uses this to write a recounted value. An equal value returns without
		// logging or setting the dirty flag.
		if (equipped == e) {
			return;
		}
		
		Debug.Log ("Fixing equipped: " + displayName + ": " + equipped + ": " + e);
		equipped = e;
		_dirty = true;
	}
}
