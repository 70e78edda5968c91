// Stand-in for Unity 4.x's Ray (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Half-line from origin along a unit direction.
	/// </summary>
	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;

		/// <summary>direction is normalised.</summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			_direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return _origin; }
			set { _origin = value; }
		}

		/// <summary>Normalised when set.</summary>
		public Vector3 direction
		{
			get { return _direction; }
			set { _direction = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return _origin + _direction * distance;
		}
	}
}
