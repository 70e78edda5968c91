// Not Unity API: the copying behind Object.Instantiate in the stand-in for Unity 4.x (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate: a GameObject (or a component's GameObject) is copied with its children and the serialised
	/// fields of its components (public or [SerializeField]; all fields of the engine's own components);
	/// references into the original point into the copy. Other objects are cloned member-wise, with their
	/// arrays and collections copied.
	/// </summary>
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The thing you want to instantiate is null.");
			}
			Component component = original as Component;
			GameObject go = (object)component != null ? component._gameObject : original as GameObject;
			if ((object)go == null)
			{
				return CloneAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			List<Component> components = new List<Component>();
			GameObject copy = CopyTree(go, null, map, made, components);
			copy._name = go._name + "(Clone)";
			if (place)
			{
				copy._transform._localPosition = position;
				copy._transform._localRotation = rotation;
			}
			foreach (Component c in components)
			{
				CopyComponent(c, (Component)map[c], map);
			}
			foreach (GameObject g in made)
			{
				g.EnterScene();
			}
			copy.RefreshTree();
			return (object)component != null ? (Object)map[component] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<GameObject> made, List<Component> components)
		{
			GameObject g = new GameObject(source._name, false);
			g._layer = source._layer;
			g._activeSelf = source._activeSelf;
			made.Add(g);
			map[source] = g;
			Transform t = g._transform;
			Transform st = source._transform;
			map[st] = t;
			t._localPosition = st._localPosition;
			t._localRotation = st._localRotation;
			t._localScale = st._localScale;
			t.SetParentRaw(parent);
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed)
				{
					continue;
				}
				map[c] = g.AddComponentRaw(c.GetType());
				components.Add(c);
			}
			foreach (Transform child in st._children)
			{
				if (!child._gameObject._destroyed)
				{
					CopyTree(child._gameObject, t, map, made, components);
				}
			}
			return g;
		}

		static void CopyComponent(Component source, Component copy, Dictionary<object, object> map)
		{
			Behaviour b = source as Behaviour;
			if ((object)b != null)
			{
				((Behaviour)copy)._enabled = b._enabled;
			}
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				CopyFields(t, source, copy, engine, map);
			}
		}

		static void CopyFields(Type t, object source, object copy, bool engine, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (!engine && (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
				{
					continue;
				}
				if (IsCopyable(f.FieldType, engine))
				{
					f.SetValue(copy, CopyValue(f.GetValue(source), engine, map));
				}
			}
		}

		/// <summary>Whether a field of this type is serialised (for the engine's components: no collections but arrays).</summary>
		static bool IsCopyable(Type ft, bool engine)
		{
			// Any value type passes here, so fields such as DateTime or nullables, and jagged
			// arrays via the rank-one check below, are copied into the clone, unlike Unity 4,
			// whose serializer skips them and leaves them at their defaults.
			if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))
			{
				return true;
			}
			if (ft.IsArray)
			{
				return ft.GetArrayRank() == 1 && IsCopyable(ft.GetElementType(), engine);
			}
			if (engine)
			{
				return false;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsCopyable(ft.GetGenericArguments()[0], false);
			}
			return IsSerializableClass(ft);
		}

		/// <summary>
		/// As Unity's serialisation does for a new script, a serialised field of a [Serializable] class
		/// that is still null gets a new instance.
		/// </summary>
		internal static void CreateSerializedObjects(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Cloner).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && IsSerializableClass(f.FieldType) && f.GetValue(c) == null)
					{
						f.SetValue(c, NewInstance(f.FieldType));
					}
				}
			}
		}

		internal static bool IsSerializableClass(Type ft)
		{
			return ft.IsClass && !ft.IsGenericType && ft.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(ft) && (ft.Namespace == null || !ft.Namespace.StartsWith("System"));
		}

		static object CopyValue(object value, bool engine, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			object mapped;
			// Through this map, an object reached from two fields stays one shared object in the
			// clone, unlike Unity 4, which serializes custom classes inline so each field gets its
			// own separate copy.
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			if (value is Object)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type element = array.GetType().GetElementType();
				if (element.IsValueType || element == typeof(string))
				{
					return array.Clone();
				}
				Array newArray = Array.CreateInstance(element, array.Length);
				map[value] = newArray;
				for (int i = 0; i < array.Length; i++)
				{
					newArray.SetValue(CopyValue(array.GetValue(i), engine, map), i);
				}
				return newArray;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList newList = (IList)Activator.CreateInstance(value.GetType());
				map[value] = newList;
				foreach (object item in list)
				{
					newList.Add(CopyValue(item, engine, map));
				}
				return newList;
			}
			object copy = NewInstance(value.GetType());
			map[value] = copy;
			for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				CopyFields(t, value, copy, false, map);
			}
			return copy;
		}

		/// <summary>A new object by its parameterless constructor (field initialisers run), else uninitialised.</summary>
		internal static object NewInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(t, true);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>Member-wise clone whose arrays and generic collections are copies, not shared.</summary>
		static Object CloneAsset(Object original)
		{
			// A member-wise clone carries over every field, including private fields that are not
			// serialized, unlike Unity, which builds an instantiated asset such as a
			// ScriptableObject from its serialized fields only.
			Object copy = original.CloneMemberwise();
			copy._destroyed = false;
			copy._dying = false;
			copy._name = original._name + "(Clone)";
			for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object value = f.GetValue(copy);
					Array array = value as Array;
					if (array != null)
					{
						f.SetValue(copy, array.Clone());
					}
					else if (value is ICollection && value.GetType().IsGenericType && value.GetType().Namespace == "System.Collections.Generic")
					{
						f.SetValue(copy, CopyCollection(value));
					}
				}
			}
			return copy;
		}

		static object CopyCollection(object value)
		{
			foreach (ConstructorInfo c in value.GetType().GetConstructors())
			{
				ParameterInfo[] p = c.GetParameters();
				if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value) && p[0].ParameterType.IsInterface)
				{
					return c.Invoke(new object[] { value });
				}
			}
			return value;
		}
	}
}
