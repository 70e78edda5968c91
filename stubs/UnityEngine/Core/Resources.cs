// Stand-in for Unity 4.x's Resources (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets from &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.&lt;ext&gt;, once each (cached):
	/// - .json with "components": a prefab GameObject {"name","layer","active","components":[{"type":..., fields}],
	///   "children":[...]}; the Transform's entry sets localPosition/localRotation/localEulerAngles/localScale;
	/// - other .json: a ScriptableObject {"type": class name (or the type asked for), fields} with its public and
	///   [SerializeField] fields; {"type": "Texture2D"} and the like give a blank object of that type;
	/// - .bytes/.txt: a TextAsset; images, .mat, sounds, models: blank placeholders of their kind.
	/// Field values: enums by name, arrays and lists as JSON arrays, [Serializable] classes and structs as
	/// objects; a field holding an asset names its Resources path, and inside a prefab "./" names the root
	/// and "./Child/Grandchild" an object below it. Art asked for by type with no file is a blank placeholder.
	/// "$type" may name the class instead of "type", which then sets a field called type.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// Builds assets from loose files on disk, and gives blank placeholders for images,
		/// materials, sounds and models, where Unity loads real asset data packed into the build.
		/// </summary>
		const BindingFlags AllFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static Dictionary<string, Object> _cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = LoadAsset(path, systemTypeInstance);
			// Only the one file chosen for the path is checked against the type, so a mismatch
			// gives null. Unity would instead pick, among same-named assets, the one of the
			// requested type.
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>Every asset in the folder and its subfolders.</summary>
		public static Object[] LoadAll(string path)
		{
			List<Object> found = new List<Object>();
			string folder = Path.Combine(Root, path);
			if (!Directory.Exists(folder))
			{
				return found.ToArray();
			}
			List<string> names = new List<string>();
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
				string name = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
				if (!names.Contains(name))
				{
					names.Add(name);
				}
			}
			names.Sort(StringComparer.Ordinal);
			foreach (string name in names)
			{
				Object asset = LoadAsset(name, typeof(Object));
				if ((object)asset != null)
				{
					found.Add(asset);
				}
			}
			return found.ToArray();
		}

		internal static void Clear()
		{
			_cache.Clear();
		}

		#region Files

		static Object LoadAsset(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			Object asset;
			if (_cache.TryGetValue(path, out asset) && !asset._destroyed)
			{
				return asset;
			}
			string file = FindFile(path);
			string name = Path.GetFileName(path);
			if (file == null)
			{
				// With no file, an art type still gives a blank object, cached under path plus
				// type name. Unity returns null for a path with no asset.
				if (!IsArt(type))
				{
					return null;
				}
				string key = path + "|" + type.Name;
				if (!_cache.TryGetValue(key, out asset) || asset._destroyed)
				{
					asset = CreateBlank(type, name);
					_cache[key] = asset;
				}
				return asset;
			}
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".json")
			{
				return ReadJson(path, name, JObject.Parse(File.ReadAllText(file)), type);
			}
			if (ext == ".bytes" || ext == ".txt")
			{
				TextAsset text = new TextAsset();
				text._name = name;
				text._bytes = File.ReadAllBytes(file);
				asset = text;
			}
			else
			{
				asset = CreateBlank(IsArt(type) ? type : ArtType(ext), name);
			}
			_cache[path] = asset;
			return asset;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path);
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string found = null;
			foreach (string file in Directory.GetFiles(folder))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(full), StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				if (ext == ".json")
				{
					return file;
				}
				if (ext == ".bytes" || ext == ".txt" || ArtType(ext) != null)
				{
					found = file;
				}
			}
			return found;
		}

		static Type ArtType(string ext)
		{
			switch (ext)
			{
				case ".png":
				case ".jpg":
				case ".jpeg":
				case ".tga":
				case ".psd":
					return typeof(Texture2D);
				case ".mat":
					return typeof(Material);
				case ".wav":
				case ".ogg":
				case ".mp3":
					return typeof(AudioClip);
				case ".fbx":
				case ".obj":
					return typeof(Mesh);
			}
			return null;
		}

		static bool IsArt(Type type)
		{
			return typeof(Texture).IsAssignableFrom(type) || typeof(Material).IsAssignableFrom(type)
				|| typeof(Mesh).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type);
		}

		/// <summary>A blank object of the type, by its simplest constructor (numbers 1, others their default).</summary>
		static Object CreateBlank(Type type, string name)
		{
			if (type == typeof(Texture))
			{
				type = typeof(Texture2D);
			}
			Object blank;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				blank = (Object)Activator.CreateInstance(type, true);
			}
			else
			{
				ConstructorInfo best = null;
				foreach (ConstructorInfo c in type.GetConstructors())
				{
					if (best == null || c.GetParameters().Length < best.GetParameters().Length)
					{
						best = c;
					}
				}
				ParameterInfo[] p = best.GetParameters();
				object[] args = new object[p.Length];
				for (int i = 0; i < p.Length; i++)
				{
					Type pt = p[i].ParameterType;
					args[i] = pt == typeof(int) ? 1 : pt.IsValueType ? Activator.CreateInstance(pt) : null;
				}
				blank = (Object)best.Invoke(args);
			}
			blank._name = name;
			return blank;
		}

		#endregion

		#region JSON

		static Object ReadJson(string path, string name, JObject json, Type type)
		{
			JToken cls = json["$type"] ?? json["type"];
			if (json["components"] != null || (cls == null && type == typeof(GameObject)))
			{
				return ReadPrefab(path, name, json);
			}
			Type t = cls != null ? EngineHost.FindType((string)cls) : type;
			if (t == null || t.IsAbstract || t == typeof(Object) || !typeof(Object).IsAssignableFrom(t))
			{
				Debug.LogError("Resources: no asset type for " + path);
				return null;
			}
			if (!typeof(ScriptableObject).IsAssignableFrom(t))
			{
				Object blank = CreateBlank(t, name);
				_cache[path] = blank;
				return blank;
			}
			// No OnEnable message is sent to the new asset, whereas Unity calls a
			// ScriptableObject's OnEnable when it is loaded.
			Object asset = (Object)Activator.CreateInstance(t, true);
			asset._name = name;
			_cache[path] = asset;
			Fill(asset, json, null);
			return asset;
		}

		static GameObject ReadPrefab(string path, string name, JObject json)
		{
			List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
			GameObject root = ReadGameObject(json, null, name, pending);
			_cache[path] = root;
			foreach (KeyValuePair<Component, JObject> p in pending)
			{
				Fill(p.Key, p.Value, root);
			}
			return root;
		}

		static GameObject ReadGameObject(JObject json, Transform parent, string name, List<KeyValuePair<Component, JObject>> pending)
		{
			GameObject go = new GameObject(json["name"] != null ? (string)json["name"] : name, false);
			if (json["layer"] != null)
			{
				go._layer = (int)json["layer"];
			}
			if (json["active"] != null)
			{
				go._activeSelf = (bool)json["active"];
			}
			go._transform.SetParentRaw(parent);
			JArray components = json["components"] as JArray;
			if (components != null)
			{
				foreach (JObject c in components)
				{
					string typeName = (string)(c["$type"] ?? c["type"]);
					Type t = EngineHost.FindType(typeName);
					if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
					{
						Debug.LogError("Resources: no component class named '" + typeName + "'");
						continue;
					}
					Component component = t == typeof(Transform) ? go._transform : go.AddComponentRaw(t);
					pending.Add(new KeyValuePair<Component, JObject>(component, c));
				}
			}
			JArray children = json["children"] as JArray;
			if (children != null)
			{
				foreach (JObject child in children)
				{
					ReadGameObject(child, go._transform, "GameObject", pending);
				}
			}
			return go;
		}

		/// <summary>Sets fields (any, walking up the class chain) or the engine's own settable properties.</summary>
		static void Fill(object target, JObject json, GameObject root)
		{
			Type type = target.GetType();
			foreach (JProperty p in json.Properties())
			{
				if ((p.Name == "$type" || (p.Name == "type" && json["$type"] == null)) && target is Object)
				{
					continue;
				}
				FieldInfo field = FindField(type, p.Name);
				if (field != null)
				{
					// Any instance field found up the class chain is set, including private ones
					// without [SerializeField]. Unity's serializer fills only public or
					// [SerializeField] fields.
					field.SetValue(target, Read(p.Value, field.FieldType, root));
					continue;
				}
				PropertyInfo property = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (property != null && property.CanWrite && property.DeclaringType.Assembly == typeof(Object).Assembly)
				{
					property.SetValue(target, Read(p.Value, property.PropertyType, root), null);
					continue;
				}
				Debug.LogWarning("Resources: " + type.Name + " has no field '" + p.Name + "'");
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, AllFields);
				if (f != null)
				{
					return f;
				}
			}
			return null;
		}

		static object Read(JToken token, Type type, GameObject root)
		{
			if (token == null || token.Type == JTokenType.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(string))
			{
				return (string)token;
			}
			if (type.IsEnum)
			{
				return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(((JValue)token).Value, type, CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return Reference((string)token, type, root);
			}
			if (type.IsArray)
			{
				JArray items = (JArray)token;
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(Read(items[i], type.GetElementType(), root), i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (JToken item in (JArray)token)
				{
					list.Add(Read(item, type.GetGenericArguments()[0], root));
				}
				return list;
			}
			JObject json = token as JObject;
			if (json == null)
			{
				// A plain value for a struct, such as an int for a LayerMask.
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
				{
					if (m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive)
					{
						return m.Invoke(null, new object[] { Read(token, m.GetParameters()[0].ParameterType, root) });
					}
				}
				return token.ToObject(type);
			}
			object value = type.IsValueType ? Activator.CreateInstance(type) : Cloner.NewInstance(type);
			Fill(value, json, root);
			return value;
		}

		/// <summary>"./A/B" is an object of the prefab being read; anything else is a Resources path.</summary>
		static object Reference(string path, Type type, GameObject root)
		{
			Object target;
			if (path == "." || path.StartsWith("./"))
			{
				if ((object)root == null)
				{
					Debug.LogError("Resources: '" + path + "' outside a prefab");
					return null;
				}
				GameObject go = root;
				foreach (string part in path.Substring(1).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				{
					GameObject next = null;
					foreach (Transform child in go._transform._children)
					{
						if (child._gameObject._name == part)
						{
							next = child._gameObject;
							break;
						}
					}
					go = next;
					if ((object)go == null)
					{
						Debug.LogError("Resources: no object '" + path + "' in prefab " + root._name);
						return null;
					}
				}
				target = go;
			}
			else
			{
				bool sceneType = typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject);
				target = LoadAsset(path, sceneType ? typeof(Object) : type);
			}
			GameObject asGameObject = target as GameObject;
			if ((object)asGameObject != null && typeof(Component).IsAssignableFrom(type))
			{
				return asGameObject.GetComponent(type);
			}
			return type.IsInstanceOfType(target) ? target : null;
		}

		#endregion
	}
}
