using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// J2: ProgressKeeper's progress is saved and loaded again from persistentDataPath.
/// </summary>
public class ProgressTests
{
	[Fact]
	public void ProgressSurvivesARestartAndATamperedValueReadsAsItsDefault()
	{
		TestEngine.Fresh();
		ProgressTests.StartProgress();
		ProgressKeeper.AddCoins(5000);
		ProgressKeeper.AddKeys(3);
		ProgressKeeper.AddCoinMagnets(2);
		ProgressKeeper.worldRegistry[1][0].SetDeaths(4);
		ClothingData skin = ProgressKeeper.wardrobe[31];
		skin.Acquire();
		ProgressKeeper.wardrobe.outfits[0].skin = skin;
		ClothingStoreItem slot = ProgressKeeper.clothingStore.items[0];
		AttachmentType bought = slot.type;
		slot.Purchase();
		// Read after the purchase, so the expected coins already include whatever the purchase
		// spent.
		int coins = ProgressKeeper.coins;
		AttachmentType slotType = slot.type;
		int slotItem = slot.data.id;
		// Nothing calls Save here, so the restart below sees only what this pause caused to be
		// written.
		EngineHost.SendApplicationPause(true);

		TestEngine.Restart(Application.persistentDataPath);
		ProgressTests.StartProgress();
		Assert.Equal(coins, ProgressKeeper.coins);
		Assert.Equal(3, ProgressKeeper.keys);
		Assert.Equal(2, ProgressKeeper.coinMagnets);
		Assert.True(ProgressKeeper.coinMagnetsUnlocked);
		Assert.Equal(4, ProgressKeeper.worldRegistry[1][0].lowDeaths);
		Assert.Equal(1, ProgressKeeper.wardrobe[31].owned);
		Assert.Same(ProgressKeeper.wardrobe[31], ProgressKeeper.wardrobe.outfits[0].skin);
		Assert.Equal(1, ProgressKeeper.clothingStore.TierForType(bought).timesPurchased);
		Assert.Equal(slotType, ProgressKeeper.clothingStore.items[0].type);
		Assert.Equal(slotItem, ProgressKeeper.clothingStore.items[0].data.id);

		// The altered coins value reads back as 0, while keys, saved under another key and left
		// alone, still read 3.
		FlipSavedInt(ProgressKeeper.saveFileName, ProgressKeeper.coinsKey);
		TestEngine.Restart(Application.persistentDataPath);
		ProgressTests.StartProgress();
		Assert.Equal(0, ProgressKeeper.coins);
		Assert.Equal(3, ProgressKeeper.keys);
	}

	[Fact]
	public void AnOldPrefsSaveMovesToFiles()
	{
		TestEngine.Fresh();
		ObfuscatedPrefs.SetString(ProgressKeeper.versionKey, "1.1.0");
		ObfuscatedPrefs.SetInt(ProgressKeeper.coinsKey, 777);
		ObfuscatedPrefs.SetInt(ProgressKeeper.mapGateKey + "gate_0", 2);
		ObfuscatedPrefs.SetInt("Arctic_0" + TowerData.lowDeathsKey, 3);
		ObfuscatedPrefs.SetInt(ClothingData.ownedKey + 31, 1);
		ObfuscatedPrefs.SetBool(AdventureBeaksIAP.penguinsId + "_purchased", true);
		PlayerPrefs.SetInt("sound", 0);
		TestEngine.Restart(Application.persistentDataPath);
		ProgressTests.StartProgress();
		// The old version key now reads its default, so the first start consumed the prefs save.
		Assert.Equal("none", ObfuscatedPrefs.GetString(ProgressKeeper.versionKey, "none"));

		// A second start shows the moved values now load from files, not from prefs.
		TestEngine.Restart(Application.persistentDataPath);
		ProgressTests.StartProgress();
		Assert.Equal(777, ProgressKeeper.coins);
		Assert.Equal(2, ProgressKeeper.GetGateStatus("gate_0"));
		Assert.Equal(3, ProgressKeeper.worldRegistry[1][0].lowDeaths);
		Assert.Equal(1, ProgressKeeper.wardrobe[31].owned);
		Assert.True(AdventureBeaksIAP.penguins.purchased);
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
	}

	/// <summary>
	/// The part of GameLauncher.Start that the progress jobs need, in its order: the IAP items before
	/// ProgressKeeper, which subscribes to them.
	/// </summary>
	public static void StartProgress()
	{
		AdventureBeaksIAP.Initialize();
		ProgressKeeper.Initialize();
	}

	/// <summary>
	/// Changes one bit of the masked int saved under the key, in place in the save file.
	/// </summary>
	static void FlipSavedInt(string fileName, string key)
	{
		string path = Path.Combine(Application.persistentDataPath, GRHash.GetHash(fileName) + ".txt");
		byte[] data = File.ReadAllBytes(path);
		byte[] hashedKey = Encoding.ASCII.GetBytes(GRHash.GetHash(key));
		// Stopping while i + length < data.Length keeps data[i + j] in range after a full match:
		// with 10 bytes and a 4-byte key, i ends at 5, and index 9 is the last read.
		for (int i = 0; i + hashedKey.Length < data.Length; i++)
		{
			int j = 0;
			while (j < hashedKey.Length && data[i + j] == hashedKey[j])
			{
				j++;
			}
			if (j == hashedKey.Length)
			{
				data[i + j] ^= 1;
				File.WriteAllBytes(path, data);
				return;
			}
		}
		// A missing key fails the test here instead of restarting with an unchanged file.
		throw new InvalidOperationException("nothing saved under " + key);
	}
}
