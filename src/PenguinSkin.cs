/*
 * Attachment holding a material that is serialized but hidden in the inspector.
 */
using UnityEngine;

public class PenguinSkin : PenguinAttachment
{
	[SerializeField]
	[HideInInspector]
	public Material material;
}
