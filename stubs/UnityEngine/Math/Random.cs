// Stand-in for Unity 4.x's Random (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Engine random numbers from one shared System.Random.
	/// </summary>
	public sealed class Random
	{
		private static System.Random _random = new System.Random();

		/// <summary>A float in min..max, both ends included.</summary>
		public static float Range(float min, float max)
		{
			float t = _random.Next(0x1000001) / 16777216f;
			return min + (max - min) * t;
		}

		/// <summary>An int in min..max-1; min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return _random.Next(min, max);
		}

		/// <summary>A uniformly spread point inside the circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = _random.NextDouble() * 2.0 * System.Math.PI;
				double radius = System.Math.Sqrt(_random.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}
	}
}
