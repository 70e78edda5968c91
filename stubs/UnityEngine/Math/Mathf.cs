// Stand-in for Unity 4.x's Mathf (UnityEngine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float maths with Unity's rules: angles in radians for the trigonometry, Lerp clamps t,
	/// Round rounds half to even, Sign(0) is 1.
	/// </summary>
	public struct Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Tan(float f)
		{
			return (float)Math.Tan(f);
		}

		public static float Asin(float f)
		{
			return (float)Math.Asin(f);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		public static float Exp(float power)
		{
			return (float)Math.Exp(power);
		}

		public static float Log(float f)
		{
			return (float)Math.Log(f);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		/// <summary>1 for zero and positive values, -1 for negative ones.</summary>
		public static float Sign(float f)
		{
			return f >= 0f ? 1f : -1f;
		}

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static float Ceil(float f)
		{
			return (float)Math.Ceiling(f);
		}

		/// <summary>Rounds to the nearest integer; halves go to the even one.</summary>
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		/// <summary>Rounds to the nearest integer; halves go to the even one.</summary>
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		/// <summary>t is clamped to 0..1.</summary>
		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp(t, 0f, 1f);
		}

		/// <summary>True when a and b differ by less than a millionth of the larger one.</summary>
		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), float.Epsilon * 8f);
		}
	}
}
