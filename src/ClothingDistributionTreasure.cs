/*
 * Treasure that grants a clothing item, either a given wardrobe id or one drawn from a list of
 * distribution segments, and shows its name, description, image and rarity colour on a mannequin.
 * Negative data means no id yet, so Show calls GenerateData, which spends one pick from the
 * segments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClothingDistributionTreasure : Treasure
{
	public Mannequin mannequin;


	[SerializeField][HideInInspector] public List<ClothingDistributionSegment> _segments;


	protected string _displayName;
	protected string _description;
	protected Color _color;
	protected Rect _uvRect;

	public override TreasureType type { get{ return TreasureType.CLOTHING_DISTRIBUTION; } }
	public override string displayName { get { return _displayName; } }
	public override string description { get { return _description; } }
	public override Color color { get { return _color; } }
	public override Texture2D texture { get { return ProgressKeeper.wardrobe.clothingImages; } }
	public override Rect uvRect { get { return _uvRect; } }
	public override int defaultData { get { return -1; } }
	public override bool shouldGenerateBonusData { get { return true; } }


	public override void Show(int data, Action<Treasure, int> callback)
	{
		// A negative value, including the defaultData of -1, asks GenerateData for an id.
		int lid = data < 0 ? GenerateData() : data;


		ClothingData cloth = ProgressKeeper.wardrobe[lid];
		cloth.Acquire();

		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		_displayName = cloth.displayName;
		_description = cloth.description;
		_uvRect = cloth.imageRect;

		// Rarities other than these three leave _color at its previous value.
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

		SFXManager.PlaySound("collect_clothes");
		base.Collect(callback);
	}
	
	/// <summary>
	/// Raises the threshold from 1, so never-given items go first, then items given once, and so
	/// on. The scan stops at the first segment returning a positive id, and the outer loop repeats
	/// while the last segment's result is negative. Each call that finds an eligible entry records
	/// that pick even if the scan goes on.
	/// </summary>
	public override int GenerateData()
	{
		if(_segments.Count == 0)
			return -1;

		int threshold = 0;
		int target = -1;

		while(target < 0)
		{
			++threshold;
			for(int i = 0; i < _segments.Count; ++i)
			{
				target = _segments[i].GetItemId(i, threshold);
				if(target > 0)
					break;
			}
		}

		return target;
	}
}
