using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty engine with a fresh persistentDataPath.
/// </summary>
public static class TestEngine
{
	public static string Fresh()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
		EngineHost.throwExceptions = true;
		EngineHost.SetPersistentDataPath(path);
		return path;
	}
}
