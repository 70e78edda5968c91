/*
 * Treasure that grants a clothing item, picked uniformly from its own id list when no id is
 * supplied. It fills the display name, description, image rect and rarity colour from the wardrobe
 * entry and shows the item on a mannequin. Collect destroys the object and then runs the base
 * collection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ClothingSetTreasure : Treasure
{
	public Mannequin mannequin;

	[SerializeField][HideInInspector] protected List<int> _clothingIds;

	protected string _displayName;
	protected string _description;
	protected Color _color;
	protected Rect _uvRect;

	public override TreasureType type { get{ return TreasureType.CLOTHING_COLLECTION; } }
	public override string displayName { get { return _displayName; } }
	public override string description { get { return _description; } }
	public override Color color { get { return _color; } }
	public override Texture2D texture { get { return ProgressKeeper.wardrobe.clothingImages; } }
	public override Rect uvRect { get { return _uvRect; } }
	public override int defaultData { get { return -1; } }
	public override bool shouldGenerateBonusData { get { return true; } }

	public override void Show(int data, Action<Treasure, int> callback)
	{
		int lid = data < 0 ? GenerateData() : data;


		ClothingData cloth = ProgressKeeper.wardrobe[lid];
		cloth.Acquire();

		Vector3 scale = transform.localScale;
		// The local scale is forced to one around the Attach call and restored afterwards.
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		_displayName = cloth.displayName;
		_description = cloth.description;
		_uvRect = cloth.imageRect;

		switch(cloth.rarity)
		{
			case AttachmentRarity.COMMON:
				_color = Color.green;
				break;
			
			case AttachmentRarity.UNCOMMON:
				_color = Color.blue;
				break;
		
			case AttachmentRarity.RARE:
				_color = Color.magenta;
				break;
		}
		
		mannequin.Attach(cloth);
		transform.localScale = scale;

		base.Show(lid, callback);
	}

	public override void Collect(Action callback)
	{
		DestroyObject(gameObject);

		base.Collect(callback);
	}

	/// <summary>
	/// The int Random.Range excludes its upper bound, so every index from 0 to Count-1 can come up.
	/// </summary>
	public override int GenerateData()
	{
		return _clothingIds[Random.Range(0, _clothingIds.Count)];
	}
}
