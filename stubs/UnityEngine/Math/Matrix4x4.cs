// Stand-in for Unity 4.x's Matrix4x4 (UnityEngine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// 4x4 matrix; mRC is row R, column C. The single index is column-major (row + column * 4)
	/// like Unity's. Only the public fields are state, so it can be filled field by field.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public static Matrix4x4 zero
		{
			get { return new Matrix4x4(); }
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		#region Element access

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public Vector4 GetColumn(int i)
		{
			return new Vector4(this[0, i], this[1, i], this[2, i], this[3, i]);
		}

		public void SetColumn(int i, Vector4 v)
		{
			this[0, i] = v.x;
			this[1, i] = v.y;
			this[2, i] = v.z;
			this[3, i] = v.w;
		}

		#endregion

		#region Products

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return m;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			return new Vector4(
				lhs.m00 * v.x + lhs.m01 * v.y + lhs.m02 * v.z + lhs.m03 * v.w,
				lhs.m10 * v.x + lhs.m11 * v.y + lhs.m12 * v.z + lhs.m13 * v.w,
				lhs.m20 * v.x + lhs.m21 * v.y + lhs.m22 * v.z + lhs.m23 * v.w,
				lhs.m30 * v.x + lhs.m31 * v.y + lhs.m32 * v.z + lhs.m33 * v.w);
		}

		/// <summary>Transforms a point projectively: the result is divided by the computed w.</summary>
		public Vector3 MultiplyPoint(Vector3 v)
		{
			float w = 1f / (m30 * v.x + m31 * v.y + m32 * v.z + m33);
			return new Vector3(
				(m00 * v.x + m01 * v.y + m02 * v.z + m03) * w,
				(m10 * v.x + m11 * v.y + m12 * v.z + m13) * w,
				(m20 * v.x + m21 * v.y + m22 * v.z + m23) * w);
		}

		/// <summary>Transforms a point by the upper 3x4 part (no projective divide).</summary>
		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		/// <summary>Transforms a direction by the upper 3x3 part.</summary>
		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		#endregion

		/// <summary>General inverse; the zero matrix when this one is singular.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination with partial pivoting on [A | I].
				double[,] w = new double[4, 8];
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
					{
						w[r, c] = this[r, c];
					}
					w[r, 4 + r] = 1.0;
				}
				for (int c = 0; c < 4; c++)
				{
					int pivot = c;
					for (int r = c + 1; r < 4; r++)
					{
						if (Math.Abs(w[r, c]) > Math.Abs(w[pivot, c]))
						{
							pivot = r;
						}
					}
					if (w[pivot, c] == 0.0)
					{
						return zero;
					}
					for (int k = 0; k < 8; k++)
					{
						double t = w[c, k];
						w[c, k] = w[pivot, k];
						w[pivot, k] = t;
					}
					double p = w[c, c];
					for (int k = 0; k < 8; k++)
					{
						w[c, k] /= p;
					}
					for (int r = 0; r < 4; r++)
					{
						if (r == c)
						{
							continue;
						}
						double f = w[r, c];
						for (int k = 0; k < 8; k++)
						{
							w[r, k] -= f * w[c, k];
						}
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
					{
						m[r, c] = (float)w[r, 4 + c];
					}
				}
				return m;
			}
		}

		#region Builders

		/// <summary>Translation, then rotation, then scale applied to a point: T * R * S.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 right = q * new Vector3(s.x, 0f, 0f);
			Vector3 up = q * new Vector3(0f, s.y, 0f);
			Vector3 forward = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.SetColumn(0, new Vector4(right.x, right.y, right.z, 0f));
			m.SetColumn(1, new Vector4(up.x, up.y, up.z, 0f));
			m.SetColumn(2, new Vector4(forward.x, forward.y, forward.z, 0f));
			m.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
			return m;
		}

		/// <summary>OpenGL-style orthographic projection (depth maps near..far to -1..1).</summary>
		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = 2f / (right - left);
			m.m03 = -(right + left) / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
			m.m33 = 1f;
			return m;
		}

		/// <summary>OpenGL-style perspective projection; fov is the vertical angle in degrees.</summary>
		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float f = 1f / (float)Math.Tan(fov * Math.PI / 360.0);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = f / aspect;
			m.m11 = f;
			m.m22 = (zFar + zNear) / (zNear - zFar);
			m.m23 = 2f * zFar * zNear / (zNear - zFar);
			m.m32 = -1f;
			return m;
		}

		#endregion
	}
}
