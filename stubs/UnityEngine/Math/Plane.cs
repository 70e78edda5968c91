// Stand-in for Unity 4.x's Plane (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Plane of the points p with Dot(normal, p) + distance = 0.
	/// </summary>
	public struct Plane
	{
		private Vector3 _normal;
		private float _distance;

		/// <summary>Plane through inPoint facing inNormal (normalised).</summary>
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			_normal = inNormal.normalized;
			_distance = -Vector3.Dot(_normal, inPoint);
		}

		/// <summary>Plane through three points; the normal is Cross(b - a, c - a) normalised.</summary>
		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			_normal = Vector3.Cross(b - a, c - a).normalized;
			_distance = -Vector3.Dot(_normal, a);
		}

		/// <summary>
		/// Distance along the ray to the plane in enter. False when the ray is parallel (enter 0)
		/// or the plane is behind the origin (enter negative).
		/// </summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, _normal);
			float toPlane = -Vector3.Dot(ray.origin, _normal) - _distance;
			if (Mathf.Approximately(along, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
	}
}
