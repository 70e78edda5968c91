using UnityEngine;
using System.IO;

/// <summary>
/// A saveable object that keeps its size as its scale: after the base part it writes
/// localScale (3 x float32: x, y, z).
/// </summary>
public class SaveableScaled : SaveableObject
{
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);

		SerializeVector3(transform.localScale, writer);
	}

	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);

		_transform.localScale = DeserializeVector3(reader);
	}
}
