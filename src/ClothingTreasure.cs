/*
 * Treasure for one specific clothing item: the data passed to Show is used directly as the
 * wardrobe id. It marks the item acquired, copies its display fields and rarity colour, and
 * attaches it to a mannequin. On Collect it destroys itself and plays the clothes sound.
 */
using UnityEngine;
using System;

public class ClothingTreasure : Treasure
{
	public Mannequin mannequin;
	
	protected string _displayName;
	protected string _description;
	protected Color _color;
	protected Rect _uvRect;

	public override TreasureType type { get{ return TreasureType.CLOTHING; } }
	public override string displayName { get { return _displayName; } }
	public override string description { get { return _description; } }
	public override Color color { get { return _color; } }
	public override Texture2D texture { get { return ProgressKeeper.wardrobe.clothingImages; } }
	public override Rect uvRect { get { return _uvRect; } }

	public override void Show(int data, Action<Treasure, int> callback)
	{
		ClothingData cloth = ProgressKeeper.wardrobe[data];
		cloth.Acquire();

		Vector3 scale = transform.localScale;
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
		
		base.Show(data, callback);
	}

	public override void Collect(Action callback)
	{
		// Unity delays object destruction until the end of the frame, so the sound and
		// base.Collect still run.
		DestroyObject(gameObject);
		SFXManager.PlaySound("collect_clothes");

		base.Collect(callback);
	}
}
