// Stand-in for Unity 4.x's Behaviour (UnityEngine).

namespace UnityEngine
{
	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged()
		{
		}
	}
}
