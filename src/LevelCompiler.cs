using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The level editor's "LevelEditor > CompileLevels" step: joins the EditableLevel assets of a tower,
/// one per TowerData.levelNames entry, into the tower file that LoadedTower reads. Layout: bool
/// tutorial, string tower name, ushort prefab count and the prefab names, byte level count, each
/// level's block sets and blob (EditableLevel.WriteData), then an int32 length and the lighting of
/// every level in turn (EditableLevel.WriteLighting).
/// </summary>
public static class LevelCompiler
{
	/// <summary>
	/// Where the sources live under Resources: LevelSource/&lt;level name&gt;.
	/// </summary>
	public const string sourcesPath = "LevelSource/";

	/// <summary>
	/// Writes &lt;resourcesFolder&gt;/LevelData/&lt;tower name&gt;.bytes for every tower of the registry
	/// whose levels all have sources; a tower with a missing source is skipped with a warning.
	/// </summary>
	public static void CompileLevels(string resourcesFolder)
	{
		WorldRegistry registry = Resources.Load(WorldRegistry.fileLocation, typeof(WorldRegistry)) as WorldRegistry;
		foreach (WorldData world in registry.worlds)
		{
			foreach (TowerData tower in world.towers)
			{
				EditableLevel[] levels = new EditableLevel[tower.levelNames.Length];
				for (int i = 0; i < levels.Length; i++)
				{
					levels[i] = Resources.Load(sourcesPath + tower.levelNames[i], typeof(EditableLevel)) as EditableLevel;
					if (levels[i] == null)
					{
						Debug.LogWarning("No level source " + tower.levelNames[i] + ": tower " + tower.name + " not compiled");
						levels = null;
						break;
					}
				}
				if (levels != null)
					File.WriteAllBytes(Path.Combine(resourcesFolder, LevelReader.towersPath + tower.name + ".bytes"), Compile(tower.name, levels));
			}
		}
	}

	/// <summary>
	/// The editor window's save: the EditableLevel of the level painted in the editor, with its
	/// grids, start and end points, camera points and every SaveableObject under it (inactive ones
	/// too), each as its version, payload length and SerializeData. An object's prefab is the one of
	/// its name under LevelPrefabs, where LoadedTower looks it up, less an instance's "(Clone)".
	/// </summary>
	public static EditableLevel ToEditableLevel(LevelEditorAttachment editor)
	{
		EditableLevel level = new EditableLevel();
		level.version = 2;
		level.grid = editor.blockGrid;
		level.backgroundGrid = editor.backgroundGrid;
		level.waterGrid = editor.waterGrid;
		level.foregroundGrid = editor.foregroundGrid;
		level.castShadows = new byte[0];
		level.startPoints = editor.startPoints;
		level.endPoints = editor.endPoints;
		level.pathData = new PlayerPathData[0];
		level.cameraPoints = editor.GetCameraPoints();

		SaveableObject[] objects = editor.GetComponentsInChildren<SaveableObject>(true);
		// SerializeData stores parents as indices into this list.
		SaveableObject.serializedObjects = new GRList<SaveableObject>(objects.Length);
		foreach (SaveableObject obj in objects)
			SaveableObject.serializedObjects.Add(obj);
		level.prefabs = new SerializedPrefab[objects.Length];
		for (int i = 0; i < objects.Length; i++)
		{
			MemoryStream payload = new MemoryStream();
			objects[i].SerializeData(new BinaryWriter(payload));
			MemoryStream data = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(data);
			writer.Write(objects[i].versionNumber);
			writer.Write((ushort)payload.Length);
			writer.Write(payload.ToArray());
			level.prefabs[i] = new SerializedPrefab();
			level.prefabs[i].prefab = Resources.Load(LevelReader.prefabsPath + objects[i].name.Replace("(Clone)", "")) as GameObject;
			level.prefabs[i].data = data.ToArray();
		}
		return level;
	}

	/// <summary>
	/// The tower file of the given levels; the first level decides the tutorial size.
	/// </summary>
	public static byte[] Compile(string name, EditableLevel[] levels)
	{
		Dictionary<string, int> prefabIndices = new Dictionary<string, int>();
		List<string> prefabNames = new List<string>();
		foreach (EditableLevel level in levels)
			level.AddPrefabs(prefabIndices, prefabNames);

		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(levels[0].tutorial);
		writer.Write(name);
		writer.Write((ushort)prefabNames.Count);
		foreach (string prefabName in prefabNames)
			writer.Write(prefabName);

		// The lighting of all levels follows the last level record, so it is gathered apart.
		MemoryStream lighting = new MemoryStream();
		BinaryWriter lightingWriter = new BinaryWriter(lighting);
		writer.Write((byte)levels.Length);
		foreach (EditableLevel level in levels)
		{
			level.WriteData(writer, prefabIndices);
			level.WriteLighting(lightingWriter);
		}
		writer.Write((int)lighting.Length);
		writer.Write(lighting.ToArray());
		return stream.ToArray();
	}
}
