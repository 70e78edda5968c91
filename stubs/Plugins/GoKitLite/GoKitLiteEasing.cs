// Stand-in for prime31's GoKitLiteEasing (the easing functions of GoKitLite).

/// <summary>
/// Easing functions f(t, d): t is the time elapsed out of the duration d; the result runs from 0 at
/// t = 0 to 1 at t = d. Only the curves the game uses are here.
/// </summary>
public static class GoKitLiteEasing
{
	public static class Quadratic
	{
		public static float EaseIn(float t, float d)
		{
			t /= d;
			return t * t;
		}

		public static float EaseOut(float t, float d)
		{
			t /= d;
			return t * (2 - t);
		}

		public static float EaseInOut(float t, float d)
		{
			t /= d;
			if (t < 0.5f)
			{
				return 2 * t * t;
			}
			float u = 2 - 2 * t;
			return 1 - u * u / 2;
		}
	}

	public static class Cubic
	{
		public static float EaseOut(float t, float d)
		{
			float u = 1 - t / d;
			return 1 - u * u * u;
		}

		public static float EaseInOut(float t, float d)
		{
			t /= d;
			if (t < 0.5f)
			{
				return 4 * t * t * t;
			}
			float u = 2 - 2 * t;
			return 1 - u * u * u / 2;
		}
	}

	public static class Quintic
	{
		public static float EaseInOut(float t, float d)
		{
			t /= d;
			if (t < 0.5f)
			{
				return 16 * t * t * t * t * t;
			}
			float u = 2 - 2 * t;
			return 1 - u * u * u * u * u / 2;
		}
	}

	/// <summary>
	/// Overshoots the end by about 10% before settling.
	/// </summary>
	public static class Back
	{
		const float Overshoot = 1.70158f;

		public static float EaseOut(float t, float d)
		{
			float u = t / d - 1;
			return 1 + u * u * ((Overshoot + 1) * u + Overshoot);
		}
	}

	/// <summary>
	/// Falls to the end and bounces three times, each bounce smaller.
	/// </summary>
	public static class Bounce
	{
		public static float EaseOut(float t, float d)
		{
			// Four parabolas of the same curvature, the first reaching 1 at 1/2.75; the others
			// touch 1 at 2/2.75, 2.5/2.75 and 1, peaking at 0.75, 0.9375 and 0.984375.
			const float k = 7.5625f;
			const float w = 2.75f;
			t /= d;
			if (t < 1 / w)
			{
				return k * t * t;
			}
			if (t < 2 / w)
			{
				t -= 1.5f / w;
				return k * t * t + 0.75f;
			}
			if (t < 2.5f / w)
			{
				t -= 2.25f / w;
				return k * t * t + 0.9375f;
			}
			t -= 2.625f / w;
			return k * t * t + 0.984375f;
		}
	}
}
