using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J2: the save file and the obfuscated prefs keep values across a reload from disk.
/// </summary>
public class SaveFileTests
{
	[Fact]
	public void ObfuscatedFileSurvivesAReloadAndATamperedValueReadsAsItsDefault()
	{
		TestEngine.Fresh();
		ObfuscatedFile file = new ObfuscatedFile("progress");
		file.SetInt("coins", 1234);
		file.SetLong("playTime", 1L << 40);
		file.SetString("teamName", "Flippers");
		file.Save();

		ObfuscatedFile reloaded = new ObfuscatedFile("progress");
		Assert.Equal(1234, reloaded.GetInt("coins"));
		Assert.Equal(1L << 40, reloaded.GetLong("playTime"));
		Assert.Equal("Flippers", reloaded.GetString("teamName", "none"));

		// The file's name and its keys both go through GRHash, so the same hashes locate the file
		// under persistentDataPath and the entry inside it.
		FlipIntValue(Path.Combine(Application.persistentDataPath, GRHash.GetHash("progress") + ".txt"), GRHash.GetHash("coins"));
		ObfuscatedFile tampered = new ObfuscatedFile("progress");
		// The altered int reads as the given default 7, while the untouched string still reads
		// back.
		Assert.Equal(7, tampered.GetInt("coins", 7));
		Assert.Equal("Flippers", tampered.GetString("teamName", "none"));
	}

	[Fact]
	public void ObfuscatedPrefsSurviveAReloadAndATamperedStringReadsEmpty()
	{
		TestEngine.Fresh();
		ObfuscatedPrefs.SetInt("kK", 42);
		ObfuscatedPrefs.SetString("version", "1.2.6");
		ObfuscatedPrefs.SetBool("madePurchase", true);

		// Resetting the engine host stands in for a restart between the writes and the reads.
		EngineHost.Reset();
		Assert.Equal(42, ObfuscatedPrefs.GetInt("kK"));
		Assert.Equal("1.2.6", ObfuscatedPrefs.GetString("version", "none"));
		Assert.True(ObfuscatedPrefs.GetBool("madePurchase"));
		// A key that was never written returns the caller's default.
		Assert.Equal("none", ObfuscatedPrefs.GetString("installVersion", "none"));

		PlayerPrefs.SetString(GRHash.GetHash("version"), "9.9.9");
		Assert.Equal(string.Empty, ObfuscatedPrefs.GetString("version", "none"));
	}

	/// <summary>
	/// Rewrites the save file with one masked int changed, in the layout ObfuscatedFile reads.
	/// </summary>
	static void FlipIntValue(string path, string hashedKey)
	{
		int version;
		long time;
		List<KeyValuePair<string, int>> ints = new List<KeyValuePair<string, int>>();
		byte[] rest;
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
		{
			version = reader.ReadInt32();
			time = reader.ReadInt64();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string key = reader.ReadString();
				int value = reader.ReadInt32();
				// XOR with 1 flips only the lowest bit, so 1234 becomes 1235 and the layout keeps
				// its size.
				ints.Add(new KeyValuePair<string, int>(key, key == hashedKey ? value ^ 1 : value));
			}
			// Whatever follows the int section is written back byte for byte.
			rest = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
		}
		using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
		{
			writer.Write(version);
			writer.Write(time);
			writer.Write(ints.Count);
			foreach (KeyValuePair<string, int> pair in ints)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
			writer.Write(rest);
		}
	}
}
