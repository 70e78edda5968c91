// Stand-in for Unity 4.x's Component (UnityEngine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Something attached to a GameObject. The typed shortcuts of Unity 4 look the component up each time.
	/// </summary>
	public class Component : Object
	{
		/// <summary>The GameObject being given a component, so constructors already see it.</summary>
		[ThreadStatic]
		internal static GameObject _attaching;

		internal GameObject _gameObject;

		public Component()
		{
			_gameObject = _attaching;
		}

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return (object)_gameObject == null ? null : _gameObject._transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		internal override string GetName()
		{
			return (object)_gameObject == null ? _name : _gameObject._name;
		}

		internal override void SetName(string value)
		{
			if ((object)_gameObject != null)
			{
				_gameObject._name = value;
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return (object)_gameObject == null ? null : _gameObject.GetComponent(type);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return _gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			_gameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			_gameObject.SendMessage(methodName, value, options);
		}

		/// <summary>Removes the component now, with OnDisable/OnDestroy for scripts.</summary>
		internal override void DestroyNow()
		{
			if (_destroyed || _dying)
			{
				return;
			}
			_dying = true;
			if ((object)_gameObject != null)
			{
				_gameObject._components.Remove(this);
			}
			_destroyed = true;
		}
	}
}
