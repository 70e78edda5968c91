using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The outfitter's list of the owned clothing of one attachment type, laid out in rows of
/// columns items (each row a UIListClothingCollection). The selected item is the one the edited
/// outfit wears in that slot.
/// </summary>
public class UIListClothingList : UIList<List<ClothingData>>
{
	public UIOutfitsMenu menu;
	public AttachmentType type;
	public int columns = 4;
	
	public ClothingData selectedClothingItem
	{
		get { return menu.GetClothing(type); }
	}
	
	public override void Initialize ()
	{
		base.Initialize();
		Initialize(Rows());
	}
	
	/// <summary>
	/// Rows are rebuilt first, since items are acquired while the menu is away; rows read their
	/// items from the list each time.
	/// </summary>
	public override void Refresh ()
	{
		_items = Rows();
		base.Refresh();
	}
	
	protected List<List<ClothingData>> Rows ()
	{
		ClothingCollection c;
		switch(type)
		{
			case AttachmentType.HAT:
				c = ProgressKeeper.wardrobe.hats;
				break;
			case AttachmentType.TORSO:
				c = ProgressKeeper.wardrobe.torsos;
				break;
			case AttachmentType.ACCESSORY:
				c = ProgressKeeper.wardrobe.accessories;
				break;
			default:
				c = ProgressKeeper.wardrobe.skins;
				break;
		}
		
		List<List<ClothingData>> rows = new List<List<ClothingData>>();
		AddOwned(rows, c.common);
		AddOwned(rows, c.uncommon);
		AddOwned(rows, c.rare);
		return rows;
	}
	
	protected void AddOwned (List<List<ClothingData>> rows, ClothingData[] clothes)
	{
		for(int i = 0; i < clothes.Length; i ++)
		{
			if(clothes[i].owned <= 0)
			{
				continue;
			}
			
			if(rows.Count == 0 || rows[rows.Count - 1].Count >= columns)
			{
				rows.Add(new List<ClothingData>(columns));
			}
			
			rows[rows.Count - 1].Add(clothes[i]);
		}
	}
}
