// Stand-in for Unity 4.x's PlayerPrefs (UnityEngine).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Typed key/value pairs kept in PlayerPrefs.json under Application.persistentDataPath. Changes are
	/// written at the end of each frame, on Save, on pause/quit and when the folder changes.
	/// </summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Keeps prefs in a JSON file of {"t": type, "v": value} entries under persistentDataPath,
		/// while Unity keeps them in a platform store such as the Windows registry. When that path
		/// changes, the cache writes pending changes to the old file and then reloads from the new
		/// one.
		/// </summary>
		static Dictionary<string, object> _values;
		static string _loadedFrom;
		static bool _dirty;

		static PlayerPrefs()
		{
			AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
		}

		static void OnProcessExit(object sender, EventArgs e)
		{
			Flush();
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> values
		{
			get
			{
				string path = FilePath;
				if (_values == null || _loadedFrom != path)
				{
					Flush();
					Load(path);
				}
				return _values;
			}
		}

		static void Load(string path)
		{
			_values = new Dictionary<string, object>();
			_loadedFrom = path;
			_dirty = false;
			if (!File.Exists(path))
			{
				return;
			}
			JObject root = JObject.Parse(File.ReadAllText(path));
			foreach (JProperty p in root.Properties())
			{
				JObject entry = (JObject)p.Value;
				string type = (string)entry["t"];
				JToken v = entry["v"];
				if (type == "int")
				{
					_values[p.Name] = (int)v;
				}
				else if (type == "float")
				{
					_values[p.Name] = (float)v;
				}
				else
				{
					_values[p.Name] = (string)v;
				}
			}
		}

		/// <summary>Writes pending changes to the file they were loaded from.</summary>
		internal static void Flush()
		{
			if (!_dirty || _values == null)
			{
				return;
			}
			JObject root = new JObject();
			foreach (KeyValuePair<string, object> pair in _values)
			{
				JObject entry = new JObject();
				entry["t"] = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				entry["v"] = JToken.FromObject(pair.Value);
				root[pair.Key] = entry;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(_loadedFrom));
			File.WriteAllText(_loadedFrom, root.ToString());
			_dirty = false;
		}

		/// <summary>Writes pending changes and forgets the cache, so the next access reads the file again.</summary>
		internal static void Unload()
		{
			Flush();
			_values = null;
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			_dirty = true;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (values.Remove(key))
			{
				_dirty = true;
			}
		}

		public static void DeleteAll()
		{
			values.Clear();
			_dirty = true;
		}

		public static void Save()
		{
			Flush();
		}
	}
}
