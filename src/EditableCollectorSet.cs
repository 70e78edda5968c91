/*
 * Groups a display name with hat, torso, accessory and skin clothing as one set.
 */
using UnityEngine;

#pragma warning disable 0649
public class EditableCollectorSet : ScriptableObject
{
	public string displayName;

	public EditableClothing hat;
	public EditableClothing torso;
	public EditableClothing accessory;
	public EditableClothing skin;
}
