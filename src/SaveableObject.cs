using UnityEngine;
using System.IO;

/// <summary>
/// Base of every object stored in the binary level data. Each object's payload starts with the
/// base part written here, then the part of each subclass in order:
/// position (3 x float32: x, y, z; the world position in the editor, whose level sits at the
/// origin, mapped through levelMatrix on load), then the parent's object index (int16, -1 = none).
/// The prefab index, version byte and payload length in front of it belong to the level writer.
/// </summary>
public class SaveableObject : RecycleableObject
{
	/// <summary>
	/// The objects of the level being written, in the order they are written. SerializeObjectIndex
	/// stores positions in this list, so the writer sets it before calling SerializeData.
	/// </summary>
	public static GRList<SaveableObject> serializedObjects;

	protected int _parentIndex = -1;

	/// <summary>
	/// The data version this class writes; subclasses raise it with Mathf.Max(base.versionNumber, n).
	/// </summary>
	public virtual byte versionNumber { get { return 0; } }

	public virtual void SerializeData(BinaryWriter writer)
	{
		SerializeVector3(transform.position, writer);

		Transform parent = transform.parent;
		SerializeObjectIndex(parent != null ? parent.GetComponent<SaveableObject>() : null, writer);
	}

	/// <summary>
	/// Places the object: the stored position goes through levelMatrix. The parent is only known
	/// once every object exists, so it is attached in OnDeserialized.
	/// </summary>
	public virtual void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		_transform.position = levelMatrix.MultiplyPoint(DeserializeVector3(reader));
		_parentIndex = DeserializeObjectIndex(reader);
	}

	/// <summary>
	/// Runs once all objects of the level are read; stored indices become references here. The
	/// parent is attached keeping the world position read in DeserializeData.
	/// </summary>
	public virtual void OnDeserialized(GRList<SaveableObject> objects)
	{
		if (_parentIndex >= 0)
			_transform.parent = objects[_parentIndex].transform;
	}

	/// <summary>
	/// Hook for subclasses: the level this object belongs to starts from start point startIndex.
	/// </summary>
	public virtual void OnLevelStarted(int startIndex)
	{
	}

	/// <summary>
	/// Hook for subclasses: the level this object belongs to has been left behind.
	/// </summary>
	public virtual void OnLevelFinished()
	{
	}

	#region Helpers
	public static void SerializeVector3(Vector3 v, BinaryWriter writer)
	{
		writer.Write(v.x);
		writer.Write(v.y);
		writer.Write(v.z);
	}

	public static Vector3 DeserializeVector3(ByteReader reader)
	{
		float x = reader.ReadSingle();
		float y = reader.ReadSingle();
		float z = reader.ReadSingle();
		return new Vector3(x, y, z);
	}

	public static void SerializeVector4(Vector4 v, BinaryWriter writer)
	{
		writer.Write(v.x);
		writer.Write(v.y);
		writer.Write(v.z);
		writer.Write(v.w);
	}

	public static Vector4 DeserializeVector4(ByteReader reader)
	{
		float x = reader.ReadSingle();
		float y = reader.ReadSingle();
		float z = reader.ReadSingle();
		float w = reader.ReadSingle();
		return new Vector4(x, y, z, w);
	}

	/// <summary>
	/// Written as x, y, z, w.
	/// </summary>
	public static void SerializeQuaternion(Quaternion q, BinaryWriter writer)
	{
		writer.Write(q.x);
		writer.Write(q.y);
		writer.Write(q.z);
		writer.Write(q.w);
	}

	public static Quaternion DeserializeQuaternion(ByteReader reader)
	{
		Quaternion q = new Quaternion();
		q.x = reader.ReadSingle();
		q.y = reader.ReadSingle();
		q.z = reader.ReadSingle();
		q.w = reader.ReadSingle();
		return q;
	}

	/// <summary>
	/// An int16 index into serializedObjects; null, or an object not in that list, is -1.
	/// </summary>
	public static void SerializeObjectIndex(SaveableObject obj, BinaryWriter writer)
	{
		int index = -1;
		if (obj != null && serializedObjects != null)
			index = serializedObjects.IndexOf(obj);

		writer.Write((short)index);
	}

	/// <summary>
	/// Returns the index into the level's object list, or -1 for none.
	/// </summary>
	public static int DeserializeObjectIndex(ByteReader reader)
	{
		return reader.ReadInt16();
	}
	#endregion
}
