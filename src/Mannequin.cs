/*
 * Dresses a skinned penguin model with hat, torso and accessory slots plus a skin material. Setup
 * maps the mesh's bones by object name, and each clothing instance is attached against that map,
 * so Setup must run first. Attaching to one slot may strip the other two when either item's
 * exclusion mask, or the new item's list of excluded ids, rules them out. Clearing the skin or
 * calling RemoveAll restores the material saved at Setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mannequin : MonoBehaviour
{
	public SkinnedMeshRenderer skinnedMesh;
	public bool removeJoints;

	public PenguinClothing hat
	{
		protected set;
		get;
	}

	public PenguinClothing torso
	{
		protected set;
		get;
	}

	public PenguinClothing accessory
	{
		protected set;
		get;
	}

	public PenguinSkin skin
	{
		protected set;
		get;
	}

	protected Dictionary<string, Transform> _bones;
	protected Transform _transform;
	protected Material _defaultMaterial;

	private void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		_transform = transform;
		_defaultMaterial = skinnedMesh.sharedMaterial;

		_bones = new Dictionary<string, Transform>();

		for(int i = 0; i < skinnedMesh.bones.Length; i ++)
		{
			// Dictionary.Add throws if two bones share a name.
			_bones.Add(skinnedMesh.bones[i].gameObject.name, skinnedMesh.bones[i]);
		}
	}

	public void Outfit(PenguinCustomizationBase outfit)
	{
		// A null data entry empties the slot, and an item with the same id as the one already worn
		// is kept as it is.
		hat = SwapClothingData(hat, outfit.hat);
		torso = SwapClothingData(torso, outfit.torso);
		accessory = SwapClothingData(accessory, outfit.accessory);
		SetSkinData(outfit.skin);
	}

	public void Outfit(CollectorSet set)
	{
		hat = SwapClothingData(hat, set.hat);
		torso = SwapClothingData(torso, set.torso);
		accessory = SwapClothingData(accessory, set.accessory);
		SetSkinData(set.skin);
	}

	public void Outfit(ChallengeReward reward)
	{
		hat = SwapClothingData(hat, reward.hat);
		torso = SwapClothingData(torso, reward.torso);
		accessory = SwapClothingData(accessory, reward.accessory);
		SetSkinData(reward.skin);
	}

	public void RemoveAll()
	{
		if(hat)
		{
			hat.Detach();
		}
		
		if(torso)
		{
			torso.Detach();
		}
		
		if(accessory)
		{
			accessory.Detach();
		}

		// Restores the Setup material even if SetMaterial replaced it.
		skinnedMesh.sharedMaterial = _defaultMaterial;

		hat = null;
		accessory = null;
		torso = null;
		skin = null;
	}

	public void Attach(PenguinAttachment attachment)
	{
		// Skins go through the material path; any other attachment is treated as clothing, and any
		// type other than hat or torso fills the accessory slot.
		if(attachment.type == AttachmentType.SKIN)
		{
			SetSkin(attachment as PenguinSkin);
			return;
		}
		
		PenguinClothing c = attachment as PenguinClothing;
		
		switch(c.type)
		{
			case AttachmentType.HAT:
				hat = SwapClothing(hat, c);
				torso = ExcludeClothing(torso, hat);
				accessory = ExcludeClothing(accessory, hat);
				break;
			case AttachmentType.TORSO:
				torso = SwapClothing(torso, c);
				hat = ExcludeClothing(hat, torso);
				accessory = ExcludeClothing(accessory, torso);
				break;
			default:
				accessory = SwapClothing(accessory, c);
				hat = ExcludeClothing(hat, accessory);
				torso = ExcludeClothing(torso, accessory);
				break;
		}
	}

	public void Attach(ClothingData data)
	{
		if(data == null) return;
		
		Attach(data.GetClothing());
	}

	public void Detach(AttachmentType type)
	{
		if(type == AttachmentType.SKIN)
		{
			SetSkin(null);
			return;
		}
		
		switch(type)
		{
			case AttachmentType.HAT:
				hat = SwapClothing(hat, null);
				break;
			case AttachmentType.TORSO:
				torso = SwapClothing(torso, null);
				break;
			default:
				accessory = SwapClothing(accessory, null);
				break;
		}
	}

	public void SetMaterial(Material m)
	{
		skinnedMesh.sharedMaterial = m;
	}

	public void ResetJointPositions()
	{
		if(hat != null) hat.ResetJointPositions();
		if(torso != null) torso.ResetJointPositions();
		if(accessory != null) accessory.ResetJointPositions();
	}

	protected PenguinClothing SwapClothingData(PenguinClothing equipped, ClothingData data)
	{
		PenguinClothing c = data == null ? null : data.GetClothing() as PenguinClothing;
		return SwapClothing(equipped, c);
	}

	protected PenguinClothing SwapClothing(PenguinClothing equipped, PenguinClothing clothing)
	{
		// Matching ids keep the worn instance rather than detaching it and making a new one.
		if(equipped && clothing && equipped.id == clothing.id) return equipped;

		if(equipped) equipped.Detach();
		if(!clothing) return null;

		// A copy is worn, so the passed-in item itself is not attached to this model.
		PenguinClothing attachment = Instantiate(clothing) as PenguinClothing;
		attachment.Attach(_transform, _bones, removeJoints);
		return attachment;
	}

	protected PenguinClothing ExcludeClothing(PenguinClothing equipped, PenguinClothing clothing)
	{
		if(equipped == null || clothing == null) return equipped;
		
		if(equipped == clothing) return equipped;

		// Each type becomes a single bit, so a type value of 2 becomes mask 4; that bit is then
		// tested against the other item's exclusion mask, in both directions.
		uint equippedType = (uint)1 << (int)equipped.type;
		uint clothingType = (uint)1 << (int)clothing.type;

		bool conflict1 = (equipped.exclusionMask & clothingType) == clothingType;
		bool conflict2 = (clothing.exclusionMask & equippedType) == equippedType;

		if(conflict1 || conflict2) return SwapClothing(equipped, null);

		// Only the new item's excluded ids are checked; the worn item's list is not consulted.
		for(int i = 0; i < clothing.excludedItems.Length; i ++)
		{
			if(equipped.id != clothing.excludedItems[i]) continue;
			
			return SwapClothing(equipped, null);
		}

		return equipped;
	}

	protected void SetSkinData(ClothingData data)
	{
		PenguinSkin s = data == null ? null : data.GetClothing() as PenguinSkin;
		SetSkin(s);
	}
	
	protected void SetSkin(PenguinSkin s)
	{
		skin = s;

		// With no skin, the mesh goes back to the material saved at Setup, overriding any earlier
		// SetMaterial call.
		if(skin == null)
		{
			skinnedMesh.sharedMaterial = _defaultMaterial;
		}
		else
		{
			skinnedMesh.sharedMaterial = skin.material;
		}
	}
}
