using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for scene 0. It creates the GameObjects that hold GameLauncher
/// and HeyZapController, adding each component by name as the engine does from the scene's data,
/// runs frames until the game loads a scene, and prints the log (Debug output) and the scene that was
/// loaded. The first argument is the folder used as persistentDataPath.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "launch-data");
		Directory.CreateDirectory(dataPath);
		EngineHost.Reset();
		EngineHost.SetPersistentDataPath(dataPath);
		GRPenguinServer.useTestServer = true;
		Console.WriteLine("persistentDataPath: " + dataPath);

		GameObject launcher = new GameObject("GameLauncher");
		launcher.AddComponent("GameLauncher");
		Console.WriteLine("GameLauncher added: its Start sets up quality, IAP, progress, analytics, recording, billboards, ads and tweens, then picks the first scene");
		new GameObject("HeyZapController").AddComponent("HeyZapController");

		for (int frame = 0; frame < 600 && Application.loadedLevel == 0; frame++)
		{
			EngineHost.Frame();
		}

		if (EngineHost.exceptions.Count > 0)
		{
			Console.WriteLine("failed: " + EngineHost.exceptions[0]);
			return 1;
		}
		if (Application.loadedLevel == 0)
		{
			Console.WriteLine("failed: no scene was loaded");
			return 1;
		}
		Console.WriteLine("scene " + Application.loadedLevel + " loaded");
		if (GameState.currentTower != null)
		{
			Console.WriteLine("world " + GameState.currentWorld.index + " tower " + GameState.currentTower.index + " (" + GameState.currentTower.name + ") chosen");
		}
		return 0;
	}
}
