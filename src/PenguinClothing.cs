using UnityEngine;
using System;
using System.Collections.Generic;

public class PenguinAttachment : MonoBehaviour, System.IComparable
{
	[SerializeField][HideInInspector] public int	              id;
	[SerializeField][HideInInspector] public AttachmentType	      type;
	[SerializeField][HideInInspector] public AttachmentRarity	  rarity;
	[SerializeField][HideInInspector] public int                  cost;
	[SerializeField][HideInInspector] public string	              displayName;
	[SerializeField][HideInInspector] public string               description;
	[SerializeField][HideInInspector] public Rect                 imageRect;
	[SerializeField][HideInInspector] public bool                 excludeHat;
	[SerializeField][HideInInspector] public bool                 excludeTorso;
	[SerializeField][HideInInspector] public bool                 excludeAccessory;
	[SerializeField][HideInInspector] public int[]                excludedItems;

	public PenguinAttachment()
	{
	}

	/// <summary>
	/// Sorts by display name. A null or non-attachment argument sorts after this item.
	/// </summary>
	public int 		CompareTo		( object obj )
	{
		if( obj == null )
		{
			return -1;
		}

		PenguinAttachment attachment 	= obj as PenguinAttachment;
		if( attachment == null )
		{
			return -1;
		}

		return displayName.CompareTo ( attachment.displayName );
	}
}

public class PenguinClothing : PenguinAttachment
{
	[SerializeField][HideInInspector] public SkinnedMeshRenderer 	skinnedRenderer;
	[SerializeField][HideInInspector] public string[] 				skinnedBones;
	[SerializeField][HideInInspector] public Transform[] 			floatingBones;
	[SerializeField][HideInInspector] public Transform[] 			anchors;
	[SerializeField][HideInInspector] public Joint[] 				joints;
	[SerializeField][HideInInspector] public Renderer[] 			renderers;
	[SerializeField][HideInInspector] public float 					height;
	[SerializeField][HideInInspector] public float 					radius;

	protected Vector3[] _jointPositions;


	public PenguinClothing()
	{
	}

	/// <summary>
	/// Bit mask of the attachment slots this item blocks, built from the three exclude flags.
	/// </summary>
	public uint exclusionMask
	{
		get
		{
			uint mask = 0;
			if(excludeHat) mask |= (uint)AttachmentSlot.HAT;
			if(excludeTorso) mask |= (uint)AttachmentSlot.TORSO;
			if(excludeAccessory) mask |= (uint)AttachmentSlot.ACCESSORY;

			return mask;
		}
	}


	/// <summary>
	/// Attaches the entire item to the parent
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void Attach(Transform parent, Dictionary<string, Transform> bones, bool removeJoints = false)
	{
		transform.parent         = parent;
		transform.localPosition  = Vector3.zero;
		transform.localRotation  = Quaternion.identity;
		transform.localScale     = Vector3.one;

		// If we have a skinned renderer, move the bones and assign them over
		if(skinnedRenderer != null)
		{
			// Each empty name in skinnedBones uses the next entry in floatingBones, in order. The
			// count of empty names must therefore equal the length of floatingBones, and every
			// other name must be a key in bones.
			Transform[] newBones   = new Transform[skinnedBones.Length];

			// Transfer and store the floating bones, we want to keep track of them so
			// that we can destroy them later
			int fBoneCounter = 0;
			for(int i = 0; i < skinnedBones.Length; i++)
			{
				if(string.IsNullOrEmpty(skinnedBones[i]))
				{
					newBones[i] = floatingBones[fBoneCounter];
					fBoneCounter += 1;
				}
				else
				{
					newBones[i] = bones[skinnedBones[i]];
				}
			}

			skinnedRenderer.bones  = newBones;

			// With its joints removed the mesh no longer moves with physics. This keeps its bounds
			// updated even when it is off screen.
			if(removeJoints)
			{
				skinnedRenderer.updateWhenOffscreen = true;
			}
		}

		// Set the renderer's rendering layer to the root's layer
		int rootLayer = parent.gameObject.layer;
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].gameObject.layer = rootLayer;
		}

		// Set the joints' collision layer to the parent's layer and store their
		// local positions. When joints are removed, parent each one to its
		// connected body instead.
		_jointPositions = new Vector3[joints.Length];
		for(int i = 0; i < joints.Length; i++)
		{
			joints[i].gameObject.layer    = parent.gameObject.layer;
			// Without this the connected anchor would be recalculated from the new parent's pose.
			joints[i].autoConfigureConnectedAnchor = false;
			// Local positions are stored before any reparenting, so ResetJointPositions restores
			// the pose the item was attached in.
			_jointPositions[i] = joints[i].transform.localPosition;

			if(removeJoints)
			{
				joints[i].transform.parent = joints[i].connectedBody.transform;
				UnityEngine.Object.Destroy(joints[i]);
				UnityEngine.Object.Destroy(joints[i].rigidbody);
			}
		}

		// Assign anchors to bones
		for(int i = 0; i < anchors.Length; i++)
		{
			anchors[i].parent         = bones[anchors[i].name];
			anchors[i].localPosition  = Vector3.zero;
			anchors[i].localRotation  = Quaternion.identity;
			anchors[i].gameObject.layer = parent.gameObject.layer;
		}
	}

	/// <summary>
	/// Detaches the entire item
	/// </summary>
	public void Detach()
	{
		// Destroy the floating bones first as everything else exists because of them
		for(int i = 0; i < floatingBones.Length; i++)
		{
			UnityEngine.Object.Destroy(floatingBones[i].gameObject);
		}

		// Destroy all anchors
		for(int i = 0; i < anchors.Length; i++)
		{
			UnityEngine.Object.Destroy(anchors[i].gameObject);
		}

		// Destroy the clothing
		UnityEngine.Object.Destroy(gameObject);
	}

	public void ResetJointPositions()
	{
		for(int i = 0; i < joints.Length; i++)
		{
			// Skips joints that have been destroyed, as happens after Attach with removeJoints.
			if(!joints[i]) continue;
			joints[i].transform.localPosition = _jointPositions[i];
		}
	}

	/// <summary>
	/// Sets sharedMaterial, so every object using these renderers' shared material is affected as
	/// well.
	/// </summary>
	public void SetMaterial(Material m)
	{
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sharedMaterial = m;
		}
	}
}
