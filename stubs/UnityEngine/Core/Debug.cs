// Stand-in for Unity 4.x's Debug and LogType (UnityEngine).
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	/// <summary>Prints to standard output and hands each message to Application's log callback.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message, string.Empty);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, string.Empty);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, Environment.StackTrace);
		}

		/// <summary>Pauses the editor; there is no editor here.</summary>
		public static void Break()
		{
		}

		internal static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log)
			{
				Console.WriteLine(text);
			}
			else
			{
				Console.WriteLine(type + ": " + text + (type == LogType.Exception ? Environment.NewLine + stackTrace : string.Empty));
			}
			Application.LogCallback callback = Application._logCallback;
			if (callback != null)
			{
				try
				{
					callback(text, stackTrace ?? string.Empty, type);
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception in the log callback: " + e);
				}
			}
		}
	}
}
