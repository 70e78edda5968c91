// Stand-in for Unity 4.x's Object (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and converts to false.
	/// </summary>
	public class Object
	{
		internal string _name;
		internal bool _destroyed;
		internal bool _dying;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return _name;
		}

		internal virtual void SetName(string value)
		{
			_name = value;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		#region Null semantics

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o._destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return (object)x == (object)y;
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		#endregion

		#region Instantiate and Destroy

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || EngineHost._pendingDestroy.Contains(obj))
			{
				return;
			}
			EngineHost._pendingDestroy.Add(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				obj.DestroyNow();
			}
		}

		/// <summary>Keeps the root of the object's hierarchy when a level is loaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if ((object)go == null && (object)c != null)
			{
				go = c.gameObject;
			}
			if ((object)go != null)
			{
				go.transform.GetRoot()._gameObject._dontDestroyOnLoad = true;
			}
		}

		internal virtual void DestroyNow()
		{
			_destroyed = true;
		}

		internal Object CloneMemberwise()
		{
			return (Object)MemberwiseClone();
		}

		#endregion
	}
}
