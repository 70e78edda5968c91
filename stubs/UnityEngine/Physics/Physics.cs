// Stand-in for Unity 4.x's Physics, RaycastHit and Collision (UnityEngine).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// What a ray met: the point, the face normal of the box, the distance along the ray and the
	/// collider.
	/// </summary>
	public struct RaycastHit
	{
		private Vector3 _point;
		private Vector3 _normal;
		private float _distance;
		private Collider _collider;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			_collider = collider;
			_point = point;
			_normal = normal;
			_distance = distance;
		}

		public Vector3 point
		{
			get { return _point; }
			set { _point = value; }
		}

		public Vector3 normal
		{
			get { return _normal; }
			set { _normal = value; }
		}

		public float distance
		{
			get { return _distance; }
			set { _distance = value; }
		}

		public Collider collider
		{
			get { return _collider; }
		}
	}

	/// <summary>
	/// The argument of OnCollisionEnter. The game reads nothing from it.
	/// </summary>
	public class Collision
	{
	}

	/// <summary>
	/// Queries over the world boxes of the colliders that take part (enabled, on an active
	/// GameObject, whose Rigidbody, if any, detects collisions), triggers included as Unity 4 does.
	/// Step moves the bodies and sends the contact messages once per frame.
	/// </summary>
	public static class Physics
	{
		private static Vector3 _gravity = new Vector3(0f, -9.81f, 0f);
		private static HashSet<Contact> _contacts = new HashSet<Contact>();

		public static Vector3 gravity
		{
			get { return _gravity; }
			set { _gravity = value; }
		}

		#region Queries

		/// <summary>The nearest hit within distance on the layers of layerMask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			List<Collider> colliders = Participants(layerMask, null);
			for (int i = 0; i < colliders.Count; i++)
			{
				RaycastHit hit = new RaycastHit();
				if (RaycastBox(colliders[i], colliders[i].bounds, ray, distance, ref hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}

		/// <summary>True when a box meets the box around the capsule's two end spheres.</summary>
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			Vector3 r = new Vector3(radius, radius, radius);
			Bounds capsule = new Bounds();
			capsule.SetMinMax(Vector3.Min(start, end) - r, Vector3.Max(start, end) + r);
			List<Collider> colliders = Participants(layerMask, null);
			for (int i = 0; i < colliders.Count; i++)
			{
				if (capsule.Intersects(colliders[i].bounds)) return true;
			}
			return false;
		}

		/// <summary>The colliders whose box is within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> colliders = Participants(layerMask, null);
			List<Collider> result = new List<Collider>();
			for (int i = 0; i < colliders.Count; i++)
			{
				if ((colliders[i].ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius)
				{
					result.Add(colliders[i]);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Ray against a box (slab method). A ray whose origin is inside the box misses it, as in
		/// Unity; the normal is that of the face entered.
		/// </summary>
		internal static bool RaycastBox(Collider collider, Bounds box, Ray ray, float maxDistance, ref RaycastHit hit)
		{
			Vector3 o = ray.origin, d = ray.direction.normalized, min = box.min, max = box.max;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = Axis(o, i), di = Axis(d, i);
				if (Mathf.Abs(di) < 1E-08f)
				{
					if (oi < Axis(min, i) || oi > Axis(max, i)) return false;
					continue;
				}
				float t0 = (Axis(min, i) - oi) / di;
				float t1 = (Axis(max, i) - oi) / di;
				if (t0 > t1)
				{
					float t = t0;
					t0 = t1;
					t1 = t;
				}
				if (t0 > enter)
				{
					enter = t0;
					axis = i;
				}
				if (t1 < exit) exit = t1;
			}
			if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance) return false;
			float sign = Axis(d, axis) > 0f ? -1f : 1f;
			Vector3 normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			hit = new RaycastHit(collider, o + d * enter, normal, enter);
			return true;
		}

		private static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		/// <summary>
		/// The colliders that take part, on the layers of layerMask; bodies, when given, receives
		/// each one's Rigidbody (or null) at the same index.
		/// </summary>
		private static List<Collider> Participants(int layerMask, List<Rigidbody> bodies)
		{
			List<Collider> all = GameObject.FindActive<Collider>();
			List<Collider> result = new List<Collider>(all.Count);
			for (int i = 0; i < all.Count; i++)
			{
				Collider c = all[i];
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Rigidbody rb = c.FindRigidbody();
				if (rb != null && !rb.detectCollisions) continue;
				result.Add(c);
				if (bodies != null) bodies.Add(rb);
			}
			return result;
		}

		#endregion

		#region Simulation

		/// <summary>
		/// Called by the frame loop before Update: moves the non-kinematic bodies, then sends
		/// OnTriggerEnter/OnTriggerExit (one side a trigger) or OnCollisionEnter (neither a trigger,
		/// one side a non-kinematic body) to both GameObjects when a pair's boxes start or stop
		/// overlapping. A pair needs a Rigidbody on one side. A collider that is disabled or
		/// deactivated leaves its pairs without OnTriggerExit, as in Unity 4.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			MoveBodies(deltaTime);

			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> colliders = Participants(-1, bodies);
			int n = colliders.Count;
			Bounds[] boxes = new Bounds[n];
			for (int i = 0; i < n; i++)
			{
				boxes[i] = colliders[i].bounds;
			}

			HashSet<Contact> contacts = new HashSet<Contact>();
			for (int i = 0; i < n; i++)
			{
				Rigidbody body = bodies[i];
				if (body == null) continue;
				for (int j = 0; j < n; j++)
				{
					Rigidbody other = bodies[j];
					// A pair of two bodies is visited once; colliders of one body never meet.
					if (j == i || (other != null && j < i) || object.ReferenceEquals(body, other)) continue;
					if (object.ReferenceEquals(colliders[i].gameObject, colliders[j].gameObject)) continue;
					bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
					if (!trigger && body.isKinematic && (other == null || other.isKinematic)) continue;
					if (boxes[i].Intersects(boxes[j])) contacts.Add(new Contact(colliders[i], colliders[j], trigger));
				}
			}

			HashSet<Collider> present = new HashSet<Collider>(colliders, ReferenceEqualityComparer.Instance);
			HashSet<Contact> previous = _contacts;
			_contacts = contacts;
			foreach (Contact c in contacts)
			{
				if (!previous.Contains(c)) Send(c, c.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
			}
			foreach (Contact c in previous)
			{
				if (c.trigger && !contacts.Contains(c) && present.Contains(c.a) && present.Contains(c.b)) Send(c, "OnTriggerExit");
			}
		}

		/// <summary>
		/// Every new pose is found before any is set, and parents are set before children, so a
		/// body under another body keeps its own world motion.
		/// </summary>
		private static void MoveBodies(float deltaTime)
		{
			List<Rigidbody> bodies = GameObject.FindActive<Rigidbody>();
			bodies.Sort(delegate(Rigidbody x, Rigidbody y) { return Depth(x.transform) - Depth(y.transform); });
			int n = bodies.Count;
			Vector3[] positions = new Vector3[n];
			Quaternion[] rotations = new Quaternion[n];
			bool[] moves = new bool[n];
			for (int i = 0; i < n; i++)
			{
				moves[i] = bodies[i].Advance(deltaTime, out positions[i], out rotations[i]);
			}
			for (int i = 0; i < n; i++)
			{
				if (!moves[i]) continue;
				bodies[i].transform.position = positions[i];
				bodies[i].transform.rotation = rotations[i];
			}
		}

		private static int Depth(Transform t)
		{
			int depth = 0;
			for (t = t.parent; t != null; t = t.parent) depth++;
			return depth;
		}

		private static void Send(Contact contact, string message)
		{
			object toA = contact.trigger ? (object)contact.b : new Collision();
			object toB = contact.trigger ? (object)contact.a : new Collision();
			if (contact.a != null) contact.a.gameObject.SendMessageToScripts(message, toA);
			if (contact.b != null) contact.b.gameObject.SendMessageToScripts(message, toB);
		}

		/// <summary>An unordered pair of colliders whose boxes overlap.</summary>
		private struct Contact : IEquatable<Contact>
		{
			public Collider a;
			public Collider b;
			public bool trigger;

			public Contact(Collider a, Collider b, bool trigger)
			{
				this.a = a;
				this.b = b;
				this.trigger = trigger;
			}

			public bool Equals(Contact other)
			{
				return (object.ReferenceEquals(a, other.a) && object.ReferenceEquals(b, other.b)) ||
					(object.ReferenceEquals(a, other.b) && object.ReferenceEquals(b, other.a));
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}

		#endregion
	}
}
