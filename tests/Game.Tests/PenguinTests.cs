using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J19: a run gets one penguin per unlocked outfit, and a penguin the map announces is unlocked.
/// </summary>
public class PenguinTests
{
	[Fact]
	public void ARunGetsOnePenguinPerUnlockedOutfitAndAnAnnouncedPenguinIsUnlocked()
	{
		TestEngine.Fresh();
		// An install of the version whose penguins are unlocked by artifacts.
		ObfuscatedFile save = new ObfuscatedFile(ProgressKeeper.saveFileName);
		save.SetString(ProgressKeeper.installVersionKey, ProgressKeeper.artifactPenguinVersion);
		save.Save();
		ProgressTests.StartProgress();
		GoKitLite.init();
		RunPenguins run = EngineHost.CreatePrefab("LevelManager").AddComponent<RunPenguins>();
		Assert.Equal(5, run.Penguins().Count);

		// Four passed towers without artifacts of their own pay for the outfit at index 5.
		for (int i = 1; i <= 4; i++)
		{
			ProgressKeeper.worldRegistry[1][i].SetDeaths(0);
		}
		MapMenu map = EngineHost.CreatePrefab("MapMenu").AddComponent<MapMenu>();
		map.unlock = EngineHost.CreatePrefab("UIPenguinUnlock").AddComponent<UIPenguinUnlock>();
		map.unlock.penguinName = new GameObject("name").AddComponent<tk2dTextMesh>();
		map.unlock.window = SceneParts.Widget<AnimateShownHidden>(null, "window", Vector3.zero);
		map.unlock.background = SceneParts.Tint(null, "background");
		map.CheckUnlockedPenguins();

		PenguinCustomizationInfo announced = ProgressKeeper.wardrobe.outfits[5];
		Assert.Equal(announced.name, map.unlock.penguinName.text);
		Assert.True(announced.unlocked);
		List<PenguinCustomizationBase> penguins = run.Penguins();
		Assert.Equal(6, penguins.Count);
		Assert.Contains(announced, penguins);
	}

	/// <summary>
	/// The normal tower's manager; its Restart starts the run with GetPenguins' list.
	/// </summary>
	class RunPenguins : LevelManager
	{
		public List<PenguinCustomizationBase> Penguins()
		{
			return GetPenguins();
		}
	}
}
