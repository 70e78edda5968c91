// Stand-in for Unity 4.x's Application (UnityEngine).
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The running application. LoadLevel takes effect at the end of the frame: every object not kept by
	/// DontDestroyOnLoad is destroyed and the new scene is empty.
	/// </summary>
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback _logCallback;
		internal static string _persistentDataPath;
		internal static int _loadedLevel;
		static int _targetFrameRate = -1;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate
		{
			get { return _targetFrameRate; }
			set { _targetFrameRate = value; }
		}

		/// <summary>A folder that the host sets (EngineHost.SetPersistentDataPath).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					_persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
					Directory.CreateDirectory(_persistentDataPath);
				}
				return _persistentDataPath;
			}
		}

		public static int loadedLevel
		{
			get { return _loadedLevel; }
		}

		public static void LoadLevel(int index)
		{
			EngineHost._pendingLevel = index;
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			EngineHost.quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
			EngineHost.openedUrls.Add(url);
		}

		/// <summary>The handler receives every Debug message (one handler; null removes it).</summary>
		public static void RegisterLogCallback(LogCallback handler)
		{
			_logCallback = handler;
		}

		internal static void Reset()
		{
			_logCallback = null;
			_loadedLevel = 0;
			_targetFrameRate = -1;
		}
	}
}
