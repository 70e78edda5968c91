using UnityEngine;

/// <summary>
/// One collector set in the collector set list: its name and its pieces, those the player does not
/// own yet drawn with the unavailable material as UICollectorSetDisplay draws them. A click puts
/// the set on the outfitter's outfit when every piece has a free copy.
/// </summary>
public class UICollectorSetListElement : UIListElement<CollectorSet>
{
	public tk2dTextMesh setName;
	public UIClothingImage hatImage;
	public UIClothingImage torsoImage;
	public UIClothingImage accessoryImage;
	public UIClothingImage skinImage;
	/// <summary>
	/// The images' own material, for owned pieces.
	/// </summary>
	public Material clothingMaterial;
	public Material unavailableClothing;
	
	public override void Refresh ()
	{
		setName.text = item.name;
		setName.Commit();
		
		SetPiece(hatImage, item.hat, item.needsHat);
		SetPiece(torsoImage, item.torso, item.needsTorso);
		SetPiece(accessoryImage, item.accessory, item.needsAccessory);
		SetPiece(skinImage, item.skin, item.needsSkin);
	}
	
	public override void OnPress (bool pressed)
	{
		ScaleTo(pressed ? new Vector3(1.15f, 1.15f, 1.15f) : Vector3.one);
	}
	
	public override void OnClick ()
	{
		ScaleTo(Vector3.one);
		if(item.equippable)
		{
			(_list as UICollectorSetList).menu.SelectCollectorSet(item);
		}
	}
	
	protected void SetPiece (UIClothingImage image, ClothingData data, bool missing)
	{
		// The material is chosen first: SetClothing draws the piece on the renderer's own copy of it.
		image.renderer.sharedMaterial = missing ? unavailableClothing : clothingMaterial;
		image.SetClothing(data);
	}
}
