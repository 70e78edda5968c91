/*
 * Holds one friend's player record (id, highest level, last login, penguin data and per-level
 * lives and artifacts) and converts it to and from JSON dictionaries. The dictionary constructor
 * reads each key only when it is present, leaving defaults otherwise. Level data travels as one
 * '|'-joined string of GRPenguinLevelData.ToString results and is rebuilt by splitting on '|'.
 * SetLevelData updates an existing entry or appends a new one, using the linear search in
 * GetLevelData.
 */
using System;
using System.Collections.Generic;

public class GRFriendlyPenguin 
{
	public string playerId; 
	public int highestLevel;
	public DateTime lastLoginDateTime;
	public GRPlayerPenguinData penguin;
	
	private List<GRPenguinLevelData> levelData;
	
	public GRFriendlyPenguin()
	{
		levelData = new List<GRPenguinLevelData>();
	}
	
	/// <summary>
	/// int.Parse and double.Parse throw on malformed values.
	/// </summary>
	public GRFriendlyPenguin(Dictionary<string,object> dict)
	{		
		levelData = new List<GRPenguinLevelData>();
		
		if (dict.ContainsKey("playerId"))
		{
			this.playerId = dict["playerId"].ToString();
		}
		
		if (dict.ContainsKey("highestLevel"))
		{
			this.highestLevel = int.Parse(dict["highestLevel"].ToString());
		}
		
		if (dict.ContainsKey("lastLoginDateTime"))
		{
			// The value is read as seconds since the Unix epoch in UTC, so 90 yields 1 minute 30
			// seconds past the epoch.
			double time = double.Parse(dict["lastLoginDateTime"].ToString());
			DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			this.lastLoginDateTime = startTime.AddSeconds(time);
		}
		
		if (dict.ContainsKey("penguin"))
		{
			// A penguin value that isn't a dictionary still yields an empty GRPlayerPenguinData
			// rather than null.
			Dictionary<string,object> penguinDict = dict["penguin"] as Dictionary<string,object>;

			if (penguinDict != null)
			{
				this.penguin = new GRPlayerPenguinData(penguinDict);
			}
			else
			{
				this.penguin = new GRPlayerPenguinData();
			}			
		}
		
		if (dict.ContainsKey("levelData"))
		{
			// Expects levelData to be a dictionary whose "value" entry holds the '|'-joined level
			// string.
			LevelDataFromString( (dict["levelData"] as Dictionary<string,object>)["value"].ToString());
		}
	}
	
	/// <summary>
	/// Returns the first entry with a matching level, or null if there is none.
	/// </summary>
	public GRPenguinLevelData GetLevelData(int level)
	{
		foreach(GRPenguinLevelData data in levelData)
		{
			if (data.level == level)
			{
				return data;
			}
		}
		
		return null;
	}
	
	public void SetLevelData(int level, int lives, int artifacts)
	{
		GRPenguinLevelData curLevelData = this.GetLevelData(level);
		
		if (curLevelData == null)
		{
			curLevelData = new GRPenguinLevelData(level, lives, artifacts);
			levelData.Add(curLevelData);
		}
		else
		{
			curLevelData.lives = lives;
			curLevelData.artifacts = artifacts;
		}
	}

	public static List<GRFriendlyPenguin> fromJSON(string json) 
	{
		List<GRFriendlyPenguin> friendlyPenguins = new List<GRFriendlyPenguin>();
		List<object> jsonDictList = JsonUtils.ListFromJson(json);
		
		foreach (Dictionary<string,object> dict in jsonDictList)
		{
			friendlyPenguins.Add(new GRFriendlyPenguin(dict));
		}
		
		return friendlyPenguins;
	}
	
	/// <summary>
	/// penguin must be non-null here, and lastLoginDateTime is not written.
	/// </summary>
	public string ToJson()
	{
		Dictionary<string,object> dict = new Dictionary<string,object>();
		
		dict.Add("playerId", this.playerId);
		dict.Add("highestLevel", this.highestLevel);
		dict.Add("levelData", this.LevelDataToString());
		dict.Add("penguin", this.penguin.GetJsonDict());
		
		return JsonUtils.DictionaryToJson(dict);
	}
	
	/// <summary>
	/// Three entries give "a|b|c"; an empty list gives "".
	/// </summary>
	private string LevelDataToString()
	{
		string str = string.Empty;
		
		for (int i = 0; i < levelData.Count; ++i)
		{
			str += levelData[i].ToString();
			if (i < levelData.Count-1)
			{
				str += "|";
			}
		}

		return str;
	}
	
	private void LevelDataFromString(string s)
	{
		// An empty string splits into one empty element, which is still passed to the
		// GRPenguinLevelData constructor.
		string[] levelStrings = s.Split ('|');
		
		for (int i = 0; i < levelStrings.Length; ++i)
		{
			GRPenguinLevelData curLevelData = new GRPenguinLevelData(levelStrings[i]);
			levelData.Add(curLevelData);
		}
	}
}
