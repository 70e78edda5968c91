// Stand-in for Unity 4.x's Quaternion (UnityEngine).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Rotation as a unit quaternion; angles are in degrees. Euler angles follow Unity's order:
	/// z first, then x, then y. Only the public fields are state, so it can be filled field by field.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		/// <summary>Rotation of angle degrees about axis (normalised here); identity for a zero axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f)
			{
				return identity;
			}
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		/// <summary>Rotates z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>Euler angles (degrees, each in 0..360) that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalize(this);
				double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
				double r02 = 2.0 * (qx * qz + qw * qy);
				double r10 = 2.0 * (qx * qy + qw * qz);
				double r11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				double r12 = 2.0 * (qy * qz - qw * qx);
				double r22 = 1.0 - 2.0 * (qx * qx + qy * qy);
				double sx = Math.Max(-1.0, Math.Min(1.0, -r12));
				double ex = Math.Asin(sx);
				double ey, ez;
				if (Math.Abs(sx) < 0.999999)
				{
					ey = Math.Atan2(r02, r22);
					ez = Math.Atan2(r10, r11);
				}
				else
				{
					// Gimbal lock: z is folded into y.
					double r00 = 1.0 - 2.0 * (qy * qy + qz * qz);
					double r20 = 2.0 * (qx * qz - qw * qy);
					ey = Math.Atan2(-r20, r00);
					ez = 0.0;
				}
				return new Vector3(Degrees360(ex), Degrees360(ey), Degrees360(ez));
			}
		}

		private static float Degrees360(double radians)
		{
			float d = (float)(radians * 180.0 / Math.PI);
			d = d % 360f;
			if (d < 0f)
			{
				d += 360f;
			}
			if (d >= 360f || d == 0f)
			{
				// Also turns -0 into 0.
				d = d == 0f ? 0f : d - 360f;
			}
			return d;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		/// <summary>Rotation whose forward (z) axis points along forward, with y towards upwards.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r.sqrMagnitude == 0f)
			{
				// Up is parallel to forward: turn from +z straight onto forward.
				return FromToRotation(Vector3.forward, f);
			}
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>Shortest rotation that turns direction from onto direction to.</summary>
		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized;
			Vector3 b = to.normalized;
			float dot = Vector3.Dot(a, b);
			if (dot < -0.999999f)
			{
				// Opposite: half a turn about an axis perpendicular to from, taken from the world
				// axis along from's smallest component (z when tied), so right to left turns about y.
				Vector3 e;
				if (Mathf.Abs(a.x) < Mathf.Abs(a.y))
				{
					e = Mathf.Abs(a.x) < Mathf.Abs(a.z) ? Vector3.right : Vector3.forward;
				}
				else
				{
					e = Mathf.Abs(a.y) < Mathf.Abs(a.z) ? Vector3.up : Vector3.forward;
				}
				return AngleAxis(180f, Vector3.Cross(e, a));
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + dot));
		}

		/// <summary>Rotation from the orthonormal columns r, u, f of a rotation matrix.</summary>
		private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m10 = r.y, m20 = r.z;
			double m01 = u.x, m11 = u.y, m21 = u.z;
			double m02 = f.x, m12 = f.y, m22 = f.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}

		/// <summary>
		/// Component-wise interpolation along the shorter way, normalised; t is clamped to 0..1.
		/// </summary>
		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			if (from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0f)
			{
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			return Normalize(new Quaternion(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t, from.w + (to.w - from.w) * t));
		}

		/// <summary>Unit-length copy; identity for a zero quaternion. Used by the engine when storing rotations.</summary>
		internal static Quaternion Normalize(Quaternion q)
		{
			float mag = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (mag < 1E-05f)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		/// <summary>Rotation rhs followed by lhs.</summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>Rotates point by rotation.</summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
			float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
			float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
			float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
