// Stand-in for Unity 4.x's Collider, BoxCollider and SphereCollider (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// A collider is a world-space axis-aligned box on its GameObject's layer: the bounds of its
	/// local shape through the transform. A plain Collider is a unit box.
	/// </summary>
	public class Collider : Component
	{
		private bool _enabled = true;
		private bool _isTrigger;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isTrigger
		{
			get { return _isTrigger; }
			set { _isTrigger = value; }
		}

		/// <summary>The world-space box of the collider.</summary>
		public Bounds bounds
		{
			get { return GetWorldBounds(); }
		}

		/// <summary>Ray against this collider alone; a ray starting inside it finds nothing.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!_enabled || !gameObject.activeInHierarchy) return false;
			return Physics.RaycastBox(this, bounds, ray, maxDistance, ref hitInfo);
		}

		/// <summary>The point of the bounds nearest to position (position itself when inside).</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return Vector3.Min(Vector3.Max(position, b.min), b.max);
		}

		/// <summary>The box in the transform's local space; a unit box for the base class.</summary>
		internal virtual Bounds GetLocalBounds()
		{
			return new Bounds(Vector3.zero, Vector3.one);
		}

		internal virtual Bounds GetWorldBounds()
		{
			return TransformBounds(transform.localToWorldMatrix, GetLocalBounds());
		}

		/// <summary>The Rigidbody on this GameObject or the nearest parent, or null.</summary>
		internal Rigidbody FindRigidbody()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Rigidbody rb = t.GetComponent<Rigidbody>();
				if (rb != null) return rb;
			}
			return null;
		}

		/// <summary>The axis-aligned box holding a local box moved through a matrix.</summary>
		internal static Bounds TransformBounds(Matrix4x4 m, Bounds local)
		{
			Vector3 e = local.extents;
			Vector3 extents = new Vector3(
				Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
				Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
				Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
			return new Bounds(m.MultiplyPoint3x4(local.center), extents * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		private Vector3 _center;
		private Vector3 _size = Vector3.one;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}

		internal override Bounds GetLocalBounds()
		{
			return new Bounds(_center, _size);
		}
	}

	public class SphereCollider : Collider
	{
		private Vector3 _center;
		private float _radius = 0.5f;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		/// <summary>The box around the sphere, its radius scaled by the largest axis of the scale.</summary>
		internal override Bounds GetWorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = _radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(_center), Vector3.one * (2f * r));
		}
	}
}
