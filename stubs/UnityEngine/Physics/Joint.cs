// Stand-in for Unity 4.x's Joint and ConfigurableJoint (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Joint settings as data; nothing is simulated.
	/// </summary>
	public class Joint : Component
	{
		private Rigidbody _connectedBody;
		private Vector3 _anchor;
		private bool _autoConfigureConnectedAnchor = true;

		public Rigidbody connectedBody
		{
			get { return _connectedBody; }
			set { _connectedBody = value; }
		}

		public Vector3 anchor
		{
			get { return _anchor; }
			set { _anchor = value; }
		}

		public bool autoConfigureConnectedAnchor
		{
			get { return _autoConfigureConnectedAnchor; }
			set { _autoConfigureConnectedAnchor = value; }
		}
	}

	public class ConfigurableJoint : Joint
	{
	}
}
