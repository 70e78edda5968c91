/*
 * Rebuilds a bonus area from a byte buffer: a version byte, a ushort record count, then records
 * that each take a pooled instance of the indexed prefab and deserialize it under the given
 * transform. Once every record is read, each object receives OnDeserialized with the full list.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Bonus level, whose objects are loaded from level data
/// </summary>
public class LoadedBonus
{
	protected ByteReader _reader;
	protected GRList<SaveableObject> _objects;
	
	public LoadedBonus()
	{
		_reader = new ByteReader();
		_objects = new GRList<SaveableObject>(10);
	}
	
	public void LoadFromData(byte[] data, Matrix4x4 location, SaveableObject[] prefabs)
	{
		_reader.bytes = data;
		
		// First free active objects
		for (int i = 0; i < _objects.count; i++)
			_objects[i].FreeActive();
		_objects.Clear();
		
		byte levelVersion = _reader.ReadByte();
		ReadPrefabList(_reader, prefabs, location);
		
		for (int i = 0; i < _objects.count; i++)
			_objects[i].OnDeserialized(_objects);
		
		for (int i = 0; i < prefabs.Length; i++)
			prefabs[i].recycler.FreeActiveObjects();
	}

	public void Restart()
	{
		_objects.Clear();
	}
	
	public void Clear()
	{
		for (int i = 0; i < _objects.count; i++)
			_objects[i].Free();
		
		_objects.Clear();
	}
	
	protected void ReadPrefabList(ByteReader reader, SaveableObject[] prefabs, Matrix4x4 location)
	{
		int count = reader.ReadUInt16();
		
		for (int i = 0; i < count; i++)
		{
			// Record header: prefab index, a length byte passed to DeserializeData, and a payload
			// size used only to skip records whose prefab index is out of range, which keeps the
			// reader aligned with the next record.
			ushort prefabIndex = reader.ReadUInt16();
			byte dataLength = reader.ReadByte();
			
			ushort actualLength = reader.ReadUInt16();
			
			if (prefabIndex >= prefabs.Length)
			{
				Debug.LogWarning("Unindexed prefab: " + prefabIndex);
				reader.Seek(actualLength, SeekOrigin.Current);
			}
			else
			{
				SaveableObject obj = prefabs[prefabIndex].GetNext() as SaveableObject;
				obj.DeserializeData(reader, dataLength, location);
				_objects.Add(obj);
			}
		}
	}
}
