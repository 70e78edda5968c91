/*
 * Stores a path as Vector4 control points plus an orientation. It saves them as an orientation
 * byte, a count byte and then each point, and reads them back in that same order. PointAtTime
 * turns a path time into a world position.
 */
using System.IO;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 曲线路径
/// </summary>
public class SplinePath : SaveableObject
{
	[HideInInspector, SerializeField] protected PathOrientation _orientation;
	[HideInInspector, SerializeField] protected Vector4[] _points;

	public PathOrientation orientation
	{
		get { return _orientation; }
		set
		{
			_orientation = value;
			// Each time the orientation changes, the point times are recomputed through PathUtils
			// for the new orientation.
			PathUtils.ComputePointTimes(_points, _orientation);
		}
	}

	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);

		writer.Write((byte) _orientation);
		// The point count is written as a single byte, which matches the ReadByte in
		// DeserializeData.
		writer.Write((byte) _points.Length);

		for (int i = 0; i < _points.Length; i++)
		{
			SerializeVector4(_points[i], writer);
		}
	}

	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);

		_orientation = (PathOrientation) reader.ReadByte();
		var pointCount = reader.ReadByte();

		_points = new Vector4[pointCount];
		for (int i = 0; i < _points.Length; i++)
		{
			_points[i] = DeserializeVector4(reader);
		}
	}

	public Vector3 PointAtTime(float time)
	{
		// PathUtils returns a point in the path's local space, and TransformPoint converts it into
		// world space.
		return _transform.TransformPoint(PathUtils.PointOnPath(_points, time));
	}
}
