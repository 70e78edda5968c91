// Not Unity API: the stand-in's own host, which plays the engine's part (the frame loop, input, screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames the way Unity's player loop does, and lets the start or a test set what a device would
	/// (input, screen, the data folder). One frame: advance Time (a fixed 1/60 s, scaled by timeScale);
	/// physics; pending Starts; Update; coroutines; LateUpdate; end-of-frame Destroy; a pending LoadLevel.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Exceptions thrown by game code inside messages and coroutines (also logged).</summary>
		public static List<Exception> exceptions = new List<Exception>();

		/// <summary>When true, such exceptions are rethrown to the caller of Frame() instead of only logged.</summary>
		public static bool throwExceptions;

		/// <summary>URLs given to Application.OpenURL.</summary>
		public static List<string> openedUrls = new List<string>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		internal static int _frameCount;
		internal static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> _pendingStarts = new List<MonoBehaviour>();
		internal static List<Coroutine> _coroutines = new List<Coroutine>();
		internal static List<Object> _pendingDestroy = new List<Object>();
		internal static int _pendingLevel = -1;

		static Exception _rethrown;
		static Dictionary<Type, Dictionary<string, MethodInfo>> _methods0 = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> _methods1 = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static Dictionary<string, Type> _types = new Dictionary<string, Type>();

		#region Host calls

		/// <summary>Destroys every object and resets time, scene (0), input, screen, prefs cache and log callback.</summary>
		public static void Reset()
		{
			bool rethrow = throwExceptions;
			throwExceptions = false;
			try
			{
				foreach (GameObject go in GameObject._all.ToArray())
				{
					if (!go._destroyed && (object)go._transform._parent == null)
					{
						go.DestroyNow();
					}
				}
			}
			finally
			{
				throwExceptions = rethrow;
			}
			GameObject._all.Clear();
			_behaviours.Clear();
			_pendingStarts.Clear();
			_coroutines.Clear();
			_pendingDestroy.Clear();
			_pendingLevel = -1;
			_frameCount = 0;
			Time.Reset();
			Application.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Unload();
			Resources.Clear();
			TouchScreenKeyboard._current = null;
			exceptions.Clear();
			openedUrls.Clear();
			quitRequested = false;
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			_frameCount++;
			Time.Advance();
			Input.BeginFrame();
			Physics.Step(Time.deltaTime);
			RunStarts();
			RunMessage("Update");
			RunCoroutines();
			RunMessage("LateUpdate");
			RunDestroys();
			if (_pendingLevel >= 0)
			{
				LoadPendingLevel();
			}
			PlayerPrefs.Flush();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Frame();
			}
		}

		/// <summary>Sets Application.persistentDataPath (the folder is created).</summary>
		public static void SetPersistentDataPath(string path)
		{
			PlayerPrefs.Flush();
			Directory.CreateDirectory(path);
			Application._persistentDataPath = path;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				Input._held.Add(key);
			}
			else
			{
				Input._held.Remove(key);
			}
		}

		/// <summary>Sets the mouse position (pixels) and whether button 0 is held.</summary>
		public static void SetMouse(Vector3 position, bool down)
		{
			Input._mousePosition = position;
			Input._mouseHeld = down;
		}

		/// <summary>Sets the touches that Input reports from now on.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input._touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		public static void SetScreen(int width, int height)
		{
			Screen._width = width;
			Screen._height = height;
		}

		/// <summary>Types into the last opened TouchScreenKeyboard; done closes it.</summary>
		public static void SetKeyboard(string text, bool done)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard._current;
			if (k == null)
			{
				return;
			}
			k._text = text;
			k._done = done;
			if (done)
			{
				k._active = false;
			}
		}

		/// <summary>Sends OnApplicationPause(paused) to every script of an active object.</summary>
		public static void SendApplicationPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused, true);
			PlayerPrefs.Flush();
		}

		/// <summary>Sends OnApplicationQuit to every script of an active object.</summary>
		public static void SendApplicationQuit()
		{
			Broadcast("OnApplicationQuit", null, false);
			PlayerPrefs.Flush();
		}

		/// <summary>A new prefab: a GameObject outside the scene, for Instantiate; it gets no messages.</summary>
		public static GameObject CreatePrefab(string name)
		{
			return new GameObject(name, false);
		}

		#endregion

		#region Frame phases

		static void RunStarts()
		{
			bool ran = true;
			while (ran && _pendingStarts.Count > 0)
			{
				ran = false;
				MonoBehaviour[] pending = _pendingStarts.ToArray();
				_pendingStarts.Clear();
				foreach (MonoBehaviour mb in pending)
				{
					if (mb._destroyed || mb._dying)
					{
						continue;
					}
					if (!mb._enableSent)
					{
						_pendingStarts.Add(mb);
						continue;
					}
					ran = true;
					mb._started = true;
					SendMessage(mb, "Start");
				}
			}
		}

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._started && mb._enableSent && !mb._destroyed)
				{
					SendMessage(mb, message);
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._done)
				{
					continue;
				}
				if (c._owner._destroyed)
				{
					c._done = true;
					continue;
				}
				if (c.IsReady())
				{
					c.Step();
				}
			}
			_coroutines.RemoveAll(IsFinished);
		}

		static bool IsFinished(Coroutine c)
		{
			return c._done;
		}

		static void RunDestroys()
		{
			while (_pendingDestroy.Count > 0)
			{
				Object[] list = _pendingDestroy.ToArray();
				_pendingDestroy.Clear();
				foreach (Object o in list)
				{
					if (!o._destroyed)
					{
						o.DestroyNow();
					}
				}
			}
		}

		/// <summary>Destroys every root not kept by DontDestroyOnLoad; the new scene is empty.</summary>
		static void LoadPendingLevel()
		{
			int level = _pendingLevel;
			_pendingLevel = -1;
			foreach (GameObject go in GameObject._all.ToArray())
			{
				if (!go._destroyed && (object)go._transform._parent == null && !go._dontDestroyOnLoad)
				{
					go.DestroyNow();
				}
			}
			RunDestroys();
			Application._loadedLevel = level;
		}

		static void Broadcast(string message, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (!mb._destroyed && mb._gameObject.activeInHierarchy)
				{
					SendMessage(mb, message, arg, hasArg);
				}
			}
		}

		#endregion

		#region Messages

		internal static bool SendMessage(MonoBehaviour mb, string name)
		{
			return SendMessage(mb, name, null, false);
		}

		/// <summary>
		/// Calls the method by name (private and inherited ones too); an IEnumerator it returns runs as a
		/// coroutine. Exceptions are logged and recorded. False if there is no such method.
		/// </summary>
		internal static bool SendMessage(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			object result;
			try
			{
				result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Report(e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				mb.StartCoroutine(routine);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			Dictionary<Type, Dictionary<string, MethodInfo>> cache = hasArg ? _methods1 : _methods0;
			Dictionary<string, MethodInfo> byName;
			if (!cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				cache[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}
			MethodInfo fallback = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int n = m.GetParameters().Length;
					if (n == (hasArg ? 1 : 0))
					{
						found = m;
						break;
					}
					if (hasArg && n == 0 && fallback == null)
					{
						fallback = m;
					}
				}
			}
			if (found == null)
			{
				found = fallback;
			}
			byName[name] = found;
			return found;
		}

		/// <summary>Logs an exception of game code like Unity, records it, and rethrows if asked to.</summary>
		internal static void Report(Exception e)
		{
			if (e == _rethrown)
			{
				ExceptionDispatchInfo.Capture(e).Throw();
			}
			exceptions.Add(e);
			Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace);
			if (throwExceptions)
			{
				_rethrown = e;
				ExceptionDispatchInfo.Capture(e).Throw();
			}
		}

		/// <summary>A type by full or short name from the loaded assemblies (and the ones they reference).</summary>
		internal static Type FindType(string name)
		{
			Type t;
			if (_types.TryGetValue(name, out t))
			{
				return t;
			}
			t = SearchType(name);
			if (t == null)
			{
				// Like Unity, the engine loads the game's assembly (Assembly-CSharp) itself.
				try
				{
					Assembly.Load("Assembly-CSharp");
				}
				catch (Exception)
				{
				}
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (AssemblyName r in a.GetReferencedAssemblies())
					{
						try
						{
							Assembly.Load(r);
						}
						catch (Exception)
						{
						}
					}
				}
				t = SearchType(name);
			}
			if (t != null)
			{
				_types[name] = t;
			}
			return t;
		}

		static Type SearchType(string name)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				Type t = a.GetType(name);
				if (t != null)
				{
					return t;
				}
			}
			foreach (Assembly a in assemblies)
			{
				string an = a.GetName().Name;
				if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib")
				{
					continue;
				}
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t))
					{
						return t;
					}
				}
			}
			return null;
		}

		#endregion
	}
}
