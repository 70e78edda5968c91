using UnityEngine;

/// <summary>
/// The outfitter: edits one of the wardrobe's outfits on the dressing room penguin. The clothing
/// lists (one per tab) put items on and take them off, the collector set display puts on whole
/// sets, the name label renames the penguin; each change is saved at once.
/// </summary>
public class UIOutfitsMenu : MonoBehaviour
{
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public UIDressingRoom dressingRoom;
	public UIPenguinName penguinName;
	public UICollectorSetDisplay collectorSets;
	public UITabManager tabs;
	/// <summary>
	/// One list per tab, in the tabs' order: the clothing lists and the collector set list.
	/// </summary>
	public UIListBase[] clothingLists;
	/// <summary>
	/// Other widgets shown with the outfitter (back button, arrows).
	/// </summary>
	public AnimateShownHidden[] elements;
	
	public bool shown { get; protected set; }
	
	public PenguinCustomizationInfo outfit
	{
		get { return ProgressKeeper.wardrobe.outfits[_outfitIndex]; }
	}
	
	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected int _outfitIndex;
	protected int _shownList;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start()
	{
		tabs.onTabSelected += OnTabSelected;
		
		for(int i = 0; i < clothingLists.Length; i++)
		{
			clothingLists[i].Initialize();
		}
	}
	
	void OnDestroy()
	{
		tabs.onTabSelected -= OnTabSelected;
	}
	
	public void Show()
	{
		shown = true;
		Refresh();
		dressingRoom.Show(outfit);
		penguinName.Show(outfit.name);
		
		for(int i = 0; i < elements.Length; i++)
		{
			elements[i].Show(null);
		}
		
		_shownList = tabs.selectedIndex;
		clothingLists[_shownList].Show(null);
	}
	
	public void SnapShow()
	{
		shown = true;
		Refresh();
		dressingRoom.Show(outfit);
		penguinName.SnapShow(outfit.name);
		
		for(int i = 0; i < elements.Length; i++)
		{
			elements[i].SnapShow();
		}
		
		_shownList = tabs.selectedIndex;
		clothingLists[_shownList].SnapShow();
	}
	
	public void Hide()
	{
		shown = false;
		dressingRoom.Hide();
		penguinName.Hide(null);
		
		for(int i = 0; i < elements.Length; i++)
		{
			elements[i].Hide(null);
		}
		
		clothingLists[_shownList].Hide(null);
	}
	
	/// <summary>
	/// Message targets: step to the next or previous unlocked outfit, wrapping around.
	/// </summary>
	public void SelectNextOutfit()
	{
		StepOutfit(1);
	}
	
	public void SelectPreviousOutfit()
	{
		StepOutfit(-1);
	}
	
	public void SelectOutfit(int index)
	{
		_outfitIndex = index;
		dressingRoom.Show(outfit);
		penguinName.SetText(outfit.name);
		Refresh();
	}
	
	/// <summary>
	/// The edited outfit's item in the given slot, or null.
	/// </summary>
	public ClothingData GetClothing(AttachmentType type)
	{
		switch(type)
		{
			case AttachmentType.HAT:
				return outfit.hat;
			case AttachmentType.TORSO:
				return outfit.torso;
			case AttachmentType.ACCESSORY:
				return outfit.accessory;
			default:
				return outfit.skin;
		}
	}
	
	/// <summary>
	/// Nothing changes when no copy of the item is free. Items the new one excludes come off the
	/// penguin (Mannequin.Attach), and so off the outfit too.
	/// </summary>
	public void EquipClothing(ClothingData data)
	{
		SetClothing(data.type, data);
		if(GetClothing(data.type) != data) return;
		
		dressingRoom.AddAttachment(data);
		
		Mannequin m = dressingRoom.penguin;
		if(m.hat == null) outfit.hat = null;
		if(m.torso == null) outfit.torso = null;
		if(m.accessory == null) outfit.accessory = null;
		
		Save();
	}
	
	public void RemoveClothing(AttachmentType type)
	{
		SetClothing(type, null);
		dressingRoom.RemoveAttachment(type);
		Save();
	}
	
	/// <summary>
	/// Each slot takes the set's piece, and a slot the set leaves empty is emptied.
	/// UICollectorSetDisplay offers only sets with a free copy of every piece.
	/// </summary>
	public void SelectCollectorSet(CollectorSet set)
	{
		outfit.hat = set.hat;
		outfit.torso = set.torso;
		outfit.accessory = set.accessory;
		outfit.skin = set.skin;
		
		dressingRoom.EquipCollectorSet(set);
		Save();
	}
	
	public void SetName(string name)
	{
		outfit.name = name;
		Save();
	}
	
	/// <summary>
	/// Redraws what depends on the outfit and on free copies: the lists and the set's equip button.
	/// </summary>
	public void Refresh()
	{
		for(int i = 0; i < clothingLists.Length; i++)
		{
			clothingLists[i].Refresh();
		}
		
		collectorSets.Refresh();
	}
	
	protected void SetClothing(AttachmentType type, ClothingData data)
	{
		switch(type)
		{
			case AttachmentType.HAT:
				outfit.hat = data;
				break;
			case AttachmentType.TORSO:
				outfit.torso = data;
				break;
			case AttachmentType.ACCESSORY:
				outfit.accessory = data;
				break;
			default:
				outfit.skin = data;
				break;
		}
	}
	
	/// <summary>
	/// Writes the wardrobe (outfits and equipped counts) to its file, then redraws.
	/// </summary>
	protected void Save()
	{
		ProgressKeeper.wardrobe.SaveProgress(true);
		Refresh();
	}
	
	protected void StepOutfit(int step)
	{
		PenguinCustomizationInfo[] outfits = ProgressKeeper.wardrobe.outfits;
		int index = _outfitIndex;
		
		for(int i = 0; i < outfits.Length; i++)
		{
			index = (index + step + outfits.Length) % outfits.Length;
			if(outfits[index].unlocked) break;
		}
		
		SelectOutfit(index);
	}
	
	protected void OnTabSelected(int index)
	{
		if(shown)
		{
			clothingLists[_shownList].Hide(null);
			clothingLists[index].Show(null);
		}
		_shownList = index;
	}
}
