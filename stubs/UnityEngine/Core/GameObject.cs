// Stand-in for Unity 4.x's GameObject (UnityEngine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A node of the scene: a Transform, other components, a layer and an active flag. Every live scene
	/// GameObject is kept in a registry; prefabs (assets) are not in the scene and get no messages.
	/// </summary>
	public sealed class GameObject : Object
	{
		/// <summary>Every live GameObject of the scene, in creation order.</summary>
		internal static List<GameObject> _all = new List<GameObject>();

		internal List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal int _layer;
		internal bool _inScene;
		internal bool _dontDestroyOnLoad;

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject() : this("New Game Object", true)
		{
		}

		/// <summary>A GameObject in the scene, or an asset (a prefab) when inScene is false.</summary>
		internal GameObject(string name, bool inScene)
		{
			_name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (inScene)
			{
				_inScene = true;
				_all.Add(this);
			}
		}

		#region Properties

		public Transform transform
		{
			get { return _transform; }
		}

		public int layer
		{
			get { return _layer; }
			set { _layer = value; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; (object)t != null; t = t._parent)
				{
					if (!t._gameObject._activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				RefreshTree();
			}
		}

		/// <summary>Sends Awake/OnEnable/OnDisable through this object and its children as their state asks.</summary>
		internal void RefreshTree()
		{
			if (_destroyed || !_inScene)
			{
				return;
			}
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					mb.UpdateState();
				}
			}
			foreach (Transform child in _transform._children.ToArray())
			{
				child._gameObject.RefreshTree();
			}
		}

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return _transform;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null)
				{
					AddComponent(r.m_Type0);
				}
			}
			Component c = AddComponentRaw(componentType);
			MonoBehaviour mb = c as MonoBehaviour;
			if (_inScene && (object)mb != null)
			{
				EngineHost._behaviours.Add(mb);
				mb.UpdateState();
			}
			return c;
		}

		/// <summary>Adds a component by its class name, searching the loaded assemblies.</summary>
		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
			{
				Debug.LogError("AddComponent: no component class named '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}

		/// <summary>Attaches a new component without any message.</summary>
		internal Component AddComponentRaw(Type componentType)
		{
			GameObject previous = Component._attaching;
			Component._attaching = this;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
			finally
			{
				Component._attaching = previous;
			}
			c._gameObject = this;
			Cloner.CreateSerializedObjects(c);
			_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>Components of type T on this object and its children that are active in the hierarchy.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>As above; with includeInactive, inactive objects count too.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				CollectInChildren(found, includeInactive);
			}
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive) where T : Component
		{
			foreach (Component c in _components)
			{
				T t = c as T;
				if ((object)t != null && !c._destroyed)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in _transform._children)
			{
				if (includeInactive || child._gameObject._activeSelf)
				{
					child._gameObject.CollectInChildren(found, includeInactive);
				}
			}
		}

		/// <summary>Components of type T (subclasses too) on live GameObjects active in the hierarchy.</summary>
		internal static List<T> FindActive<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in _all)
			{
				if (go._destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go._components)
				{
					T t = c as T;
					if ((object)t != null && !c._destroyed)
					{
						found.Add(t);
					}
				}
			}
			return found;
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			if (!Deliver(methodName, null, false, false) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value, true, false) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>Calls the method by name on every enabled script of this object; no error if missing.</summary>
		internal void SendMessageToScripts(string method, object arg)
		{
			Deliver(method, arg, true, true);
		}

		bool Deliver(string methodName, object arg, bool hasArg, bool enabledOnly)
		{
			if (_destroyed || !_inScene || !activeInHierarchy)
			{
				return false;
			}
			bool found = false;
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb._destroyed || (enabledOnly && !mb._enabled))
				{
					continue;
				}
				if (EngineHost.SendMessage(mb, methodName, arg, hasArg))
				{
					found = true;
				}
			}
			return found;
		}

		#endregion

		#region Misc

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Mesh mesh = new Mesh();
			mesh.name = type.ToString();
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
			{
				corners[i] = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
			}
			mesh.vertices = corners;
			mesh.triangles = new int[] { 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6, 0, 1, 5, 0, 5, 4, 2, 6, 7, 2, 7, 3, 0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5 };
			mesh.RecalculateBounds();
			go.AddComponent<BoxCollider>();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			return go;
		}

		/// <summary>Poses the object as the clip would at the time: animation is not played here.</summary>
		public void SampleAnimation(AnimationClip animation, float time)
		{
		}

		/// <summary>Joins the scene: registry, scripts and (if active) their Awake/OnEnable.</summary>
		internal void EnterScene()
		{
			_inScene = true;
			_all.Add(this);
			foreach (Component c in _components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					EngineHost._behaviours.Add(mb);
				}
			}
		}

		/// <summary>Destroys this object and its children now, with OnDisable/OnDestroy for their scripts.</summary>
		internal override void DestroyNow()
		{
			if (_destroyed || _dying)
			{
				return;
			}
			SendDestroyMessages();
			if ((object)_transform._parent != null)
			{
				_transform.SetParentRaw(null);
			}
			MarkDestroyed();
		}

		void SendDestroyMessages()
		{
			_dying = true;
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb._destroyed && !mb._dying)
				{
					mb._dying = true;
					mb.SendDestroyMessages();
				}
			}
			foreach (Transform child in _transform._children.ToArray())
			{
				if (!child._gameObject._dying)
				{
					child._gameObject.SendDestroyMessages();
				}
			}
		}

		void MarkDestroyed()
		{
			foreach (Transform child in _transform._children.ToArray())
			{
				child._gameObject.MarkDestroyed();
			}
			foreach (Component c in _components)
			{
				c._destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					EngineHost._behaviours.Remove(mb);
				}
			}
			_destroyed = true;
			if (_inScene)
			{
				_all.Remove(this);
			}
		}

		#endregion
	}
}
