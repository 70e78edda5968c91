using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a new start of the app would: an empty engine, and the static state of the game
/// and the plug-ins back to their start values (recorded once, before any test ran).
/// </summary>
public static class TestEngine
{
	const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static List<KeyValuePair<FieldInfo, object>> _startValues = new List<KeyValuePair<FieldInfo, object>>();

	static TestEngine()
	{
		Record(typeof(ProgressKeeper).Assembly);
		Record(typeof(GoKitLite).Assembly);
	}

	/// <summary>
	/// A first start on a new, empty persistentDataPath.
	/// </summary>
	public static string Fresh()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Restart(path);
		return path;
	}

	/// <summary>
	/// A new start on the given persistentDataPath (the prefs of the last run are flushed to it).
	/// </summary>
	public static void Restart(string path)
	{
		EngineHost.Reset();
		EngineHost.throwExceptions = true;
		EngineHost.SetPersistentDataPath(path);
		ResetStatics();
	}

	public static void ResetStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> start in _startValues)
		{
			object value = Copy(start.Value);
			if (!start.Key.IsInitOnly)
			{
				start.Key.SetValue(null, value);
			}
			else if (start.Value is IList && !(start.Value is Array))
			{
				IList list = (IList)start.Key.GetValue(null);
				list.Clear();
				foreach (object item in (IList)start.Value)
				{
					list.Add(item);
				}
			}
			else if (start.Value is IDictionary)
			{
				IDictionary dict = (IDictionary)start.Key.GetValue(null);
				dict.Clear();
				foreach (DictionaryEntry entry in (IDictionary)start.Value)
				{
					dict.Add(entry.Key, entry.Value);
				}
			}
		}
	}

	static void Record(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			if (type.ContainsGenericParameters)
			{
				continue;
			}
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(Statics))
			{
				if (!field.IsLiteral)
				{
					_startValues.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
				}
			}
		}
	}

	/// <summary>
	/// Arrays and collections are copied, so what a test adds to them does not reach the start values.
	/// </summary>
	static object Copy(object value)
	{
		if (value is Array)
		{
			return ((Array)value).Clone();
		}
		if ((value is IList || value is IDictionary) && value.GetType().GetConstructor(Type.EmptyTypes) != null)
		{
			object copy = Activator.CreateInstance(value.GetType());
			if (value is IDictionary)
			{
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					((IDictionary)copy).Add(entry.Key, entry.Value);
				}
			}
			else
			{
				foreach (object item in (IList)value)
				{
					((IList)copy).Add(item);
				}
			}
			return copy;
		}
		return value;
	}
}
