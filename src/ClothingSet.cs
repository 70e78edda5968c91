/*
 * Empty ScriptableObject type with no fields or methods.
 */
using UnityEngine;

public class ClothingSet : ScriptableObject
{
	
}
