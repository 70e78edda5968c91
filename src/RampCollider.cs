/*
 * Saveable ramp collider whose direction byte picks a quarter-turn rotation about z, and whose
 * width is stored as a single byte.
 */
using System.IO;
using UnityEngine;

public class RampCollider : SaveableObject
{
	[HideInInspector]
	[SerializeField]
	protected byte _direction;

	public override byte versionNumber
	{
		get
		{
			return (byte)Mathf.Max((int)base.versionNumber, 0);
		}
	}

	/// <summary>
	/// Values 0 to 3 map to 90, 0, 180 and 270 degrees about z; any other value is stored but
	/// leaves the rotation unchanged.
	/// </summary>
	public byte direction
	{
		get
		{
			return this._direction;
		}
		set
		{
			this._direction = value;
			switch (this._direction)
			{
			case 0:
				this._transform.localRotation = Quaternion.AngleAxis(90f, Vector3.forward);
				break;
			case 1:
				this._transform.localRotation = Quaternion.identity;
				break;
			case 2:
				this._transform.localRotation = Quaternion.AngleAxis(180f, Vector3.forward);
				break;
			case 3:
				this._transform.localRotation = Quaternion.AngleAxis(270f, Vector3.forward);
				break;
			}
		}
	}

	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		writer.Write(this._direction);
		// The width is saved as localScale.x truncated to a byte, e.g. 3.7 becomes 3.
		writer.Write((byte)base.transform.localScale.x);
	}

	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
		this._direction = reader.ReadByte();
		float width = reader.ReadByte();
		float depth = 4f;
		// Height is the level matrix's m00 times the width, and depth is fixed at 4; e.g. width 3
		// with m00 of 1 gives scale (3, 3, 4).
		this._transform.localScale = new Vector3(width, levelMatrix.m00 * width, depth);
	}

	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);
		// Applies the loaded direction through the setter once deserialization is done.
		this.direction = this._direction;
	}
}
