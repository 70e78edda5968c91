// Stand-in for Unity 4.x's MonoBehaviour (UnityEngine).
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// A script. The engine finds its messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
	/// OnDestroy...) by name, private ones included, and runs its coroutines.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _enableSent;
		internal bool _startQueued;
		internal bool _started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (_destroyed || (object)_gameObject == null || !_gameObject._inScene || !_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			EngineHost._coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost._coroutines)
			{
				if ((object)c._owner == this)
				{
					c._done = true;
				}
			}
		}

		internal override void OnEnabledChanged()
		{
			UpdateState();
		}

		/// <summary>
		/// Brings the script's messages in line with its state: Awake once when its GameObject is first
		/// active, then OnEnable/OnDisable as it becomes enabled and active or stops being so.
		/// </summary>
		internal void UpdateState()
		{
			GameObject go = _gameObject;
			if (_destroyed || _dying || (object)go == null || !go._inScene)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			if (active && !_awoken)
			{
				_awoken = true;
				EngineHost.SendMessage(this, "Awake");
				if (_destroyed || _dying)
				{
					return;
				}
				active = go.activeInHierarchy;
			}
			bool on = active && _enabled;
			if (on && !_enableSent)
			{
				_enableSent = true;
				if (!_startQueued)
				{
					_startQueued = true;
					EngineHost._pendingStarts.Add(this);
				}
				EngineHost.SendMessage(this, "OnEnable");
			}
			else if (!on && _enableSent)
			{
				_enableSent = false;
				EngineHost.SendMessage(this, "OnDisable");
			}
			if (!active)
			{
				StopAllCoroutines();
			}
		}

		/// <summary>OnDisable and OnDestroy as the script goes away.</summary>
		internal void SendDestroyMessages()
		{
			if (_enableSent)
			{
				_enableSent = false;
				EngineHost.SendMessage(this, "OnDisable");
			}
			if (_awoken)
			{
				EngineHost.SendMessage(this, "OnDestroy");
			}
			StopAllCoroutines();
		}

		internal override void DestroyNow()
		{
			if (_destroyed || _dying)
			{
				return;
			}
			_dying = true;
			SendDestroyMessages();
			EngineHost._behaviours.Remove(this);
			if ((object)_gameObject != null)
			{
				_gameObject._components.Remove(this);
			}
			_destroyed = true;
		}
	}
}
