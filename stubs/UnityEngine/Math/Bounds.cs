// Stand-in for Unity 4.x's Bounds (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Axis-aligned box kept as a centre and half-size (extents).
	/// </summary>
	public struct Bounds
	{
		private Vector3 _center;
		private Vector3 _extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			_center = center;
			_extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 extents
		{
			get { return _extents; }
			set { _extents = value; }
		}

		public Vector3 size
		{
			get { return _extents * 2f; }
			set { _extents = value * 0.5f; }
		}

		public Vector3 min
		{
			get { return _center - _extents; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return _center + _extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			_extents = (max - min) * 0.5f;
			_center = min + _extents;
		}

		/// <summary>Grows the box to hold point.</summary>
		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		/// <summary>True when the boxes overlap or touch.</summary>
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		/// <summary>True when the ray (a half-line from its origin) meets the box.</summary>
		public bool IntersectRay(Ray ray)
		{
			Vector3 o = ray.origin, d = ray.direction, bMin = min, bMax = max;
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? bMin.x : i == 1 ? bMin.y : bMin.z;
				float hi = i == 0 ? bMax.x : i == 1 ? bMax.y : bMax.z;
				if (Mathf.Abs(di) < 1E-08f)
				{
					if (oi < lo || oi > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - oi) / di;
				float t2 = (hi - oi) / di;
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax)
				{
					return false;
				}
			}
			return true;
		}
	}
}
