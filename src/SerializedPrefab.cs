/*
 * Pairs a prefab with the raw bytes written after its name index.
 */
using UnityEngine;

#pragma warning disable 0649
[System.Serializable]
public class SerializedPrefab
{
	public GameObject prefab;
	public byte[] data;
}
