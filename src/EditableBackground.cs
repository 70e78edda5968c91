/*
 * Stores three layers of background prefab placements and writes them to a binary stream.
 * AddPrefabs registers each prefab name in a shared name-to-index table. WriteData then writes
 * every placement as that index plus its raw bytes, so the names must be added before writing. The
 * three lists go out as one block prefixed by its byte length.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

#pragma warning disable 0649
public class EditableBackground : ScriptableObject {
	
	[SerializeField]
	[HideInInspector]
	public SerializedPrefab[] level0Prefabs;
	
	[SerializeField]
	[HideInInspector]
	public SerializedPrefab[] level1Prefabs;
	
	[SerializeField]
	[HideInInspector]
	public SerializedPrefab[] level2Prefabs;
	
	public void AddPrefabs(Dictionary<string, int> prefabIndices, List<string>prefabNames)
	{
		AddPrefabsFromList(level0Prefabs, prefabIndices, prefabNames);
		AddPrefabsFromList(level1Prefabs, prefabIndices, prefabNames);
		AddPrefabsFromList(level2Prefabs, prefabIndices, prefabNames);
	}
	
	protected void AddPrefabsFromList(SerializedPrefab[] prefabs, Dictionary<string, int> prefabIndices, List<string>prefabNames)
	{
		// A name already present keeps its first index, and new names take the next list position;
		// e.g. A, B, A yields A = 0, B = 1.
		foreach (SerializedPrefab pre in prefabs)
		{
			if (prefabIndices.ContainsKey(pre.prefab.name))
				continue;
			prefabIndices.Add(pre.prefab.name, prefabNames.Count);
			prefabNames.Add(pre.prefab.name);
		}
	}

	public void WriteData(BinaryWriter writer, Dictionary<string, int> prefabDictionary)
	{
		// write level data
		writer.Write((ushort)0);
		long startLevelDataPos = writer.BaseStream.Position;
		
		// write objects
		WritePrefabList(writer, level0Prefabs, prefabDictionary);
		WritePrefabList(writer, level1Prefabs, prefabDictionary);
		WritePrefabList(writer, level2Prefabs, prefabDictionary);
		
		// calculate object data length full length
		ushort levelDataLength = (ushort)(writer.BaseStream.Position - startLevelDataPos);
		// Seeks back over the data and the 2-byte zero placeholder, writes the length there, then
		// seeks forward to the end of the data again.
		writer.Seek(-(levelDataLength + 2), SeekOrigin.Current);
		
		// write full length
		writer.Write(levelDataLength);
		writer.Seek(levelDataLength, SeekOrigin.Current);
	}
	
	protected void WritePrefabList(BinaryWriter writer, SerializedPrefab[] prefabs, Dictionary<string, int> prefabDictionary)
	{
		// Each list is a ushort count followed by one index and data pair per placement.
		writer.Write((ushort)prefabs.Length);
		
		foreach (SerializedPrefab pre in prefabs)
		{
			ushort index = (ushort)prefabDictionary[pre.prefab.name];
			writer.Write(index);
			writer.Write(pre.data);
		}
	}
}
