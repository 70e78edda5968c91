/*
 * Holds a level number, lives and artifacts, and converts them to and from a
 * "level,lives,artifacts" string.
 */
using System;


public class GRPenguinLevelData
{
	public int level;
	public int lives;
	public int artifacts;

	public GRPenguinLevelData(int level, int lives, int artifacts)
	{
		this.level = level;
		this.lives = lives;
		this.artifacts = artifacts;
	}

	/// <summary>
	/// Any part that fails to parse becomes zero, and a string without exactly three parts only
	/// logs, leaving all three fields at zero.
	/// </summary>
	public GRPenguinLevelData(string data)
	{
		string[] splitData = data.Split(new char[] { ',' });
		if (splitData.Length == 3)
		{
			Int32.TryParse(splitData[0], out level);
			Int32.TryParse(splitData[1], out lives);
			Int32.TryParse(splitData[2], out artifacts);
		}
		else UnityEngine.Debug.Log("Bad Length");
	}

	public override string ToString()
	{
		return level+","+lives+","+artifacts;
	}
}
