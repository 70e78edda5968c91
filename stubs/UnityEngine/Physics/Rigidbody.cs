// Stand-in for Unity 4.x's Rigidbody and ForceMode (UnityEngine).
namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse = 1,
		VelocityChange = 2
	}

	/// <summary>
	/// A body moved by Physics.Step while not kinematic: gravity, velocity and a spin. Forces
	/// change the velocity at once; there is no collision response.
	/// </summary>
	public class Rigidbody : Component
	{
		/// <summary>Unity's default cap on the spin, in radians per second.</summary>
		private const float MAX_ANGULAR_VELOCITY = 7f;

		private Vector3 _velocity;
		private Vector3 _angularVelocity;
		private bool _isKinematic;
		private bool _detectCollisions = true;
		private bool _useGravity = true;
		private float _mass = 1f;

		public Vector3 velocity
		{
			get { return _velocity; }
			set { _velocity = value; }
		}

		public bool isKinematic
		{
			get { return _isKinematic; }
			set { _isKinematic = value; }
		}

		/// <summary>When false the body's colliders take part in no query and no contact.</summary>
		public bool detectCollisions
		{
			get { return _detectCollisions; }
			set { _detectCollisions = value; }
		}

		public bool useGravity
		{
			get { return _useGravity; }
			set { _useGravity = value; }
		}

		public float mass
		{
			get { return _mass; }
			set { _mass = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (_isKinematic) return;
			_velocity += mode == ForceMode.Impulse ? force / _mass : force;
		}

		/// <summary>The force, plus the spin of its arm around the body's position.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		/// <summary>Spin change with a unit inertia per mass, capped like Unity's.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (_isKinematic) return;
			_angularVelocity += mode == ForceMode.Impulse ? torque / _mass : torque;
			if (_angularVelocity.magnitude > MAX_ANGULAR_VELOCITY)
			{
				_angularVelocity = _angularVelocity.normalized * MAX_ANGULAR_VELOCITY;
			}
		}

		/// <summary>
		/// One step: gravity into the velocity, then the pose the velocity and spin lead to.
		/// False for a kinematic body, which does not move.
		/// </summary>
		internal bool Advance(float dt, out Vector3 position, out Quaternion rotation)
		{
			Transform t = transform;
			position = t.position;
			rotation = t.rotation;
			if (_isKinematic) return false;
			if (_useGravity) _velocity += Physics.gravity * dt;
			position += _velocity * dt;
			float speed = _angularVelocity.magnitude;
			if (speed > 0f)
			{
				rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, _angularVelocity / speed) * rotation;
			}
			return true;
		}
	}
}
