using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

/// <summary>
/// A player on the game's social server: a friend read from the server's record, or the player
/// built from the local progress to be submitted. The record holds "playerId", "levelData" and
/// "penguin" (each an object with a "value" string) and "lastLoginDateTime" (seconds since
/// 1970-01-01 UTC). The level string is "world:tower|TCD|tower|TCD:world:tower|TCD..." with
/// TowerCompletionData text as TCD, listed up to the player's current tower; the penguin string
/// is "teamName|0:outfit:1:outfit..." with PenguinCustomizationBase text as outfit.
/// </summary>
public class SocialUser
{
	public event Action<Texture2D> imageUpdated;
	
	protected RemoteImageManager _images;
	protected string _imageUrl;
	protected List<List<TowerCompletionData>> _worlds;
	protected List<PenguinCustomizationBase> _penguins;
	
	public string id { get; protected set; }
	
	/// <summary>
	/// The Facebook name; null when the friend is not among the Facebook friends.
	/// </summary>
	public string name { get; protected set; }
	
	public PenguinTeamBase team { get; protected set; }
	
	public DateTime lastLogin { get; protected set; }
	
	/// <summary>
	/// The last world and tower listed in the level data: where the marker goes on the map.
	/// </summary>
	public int currentWorld { get; protected set; }
	
	public int currentTower { get; protected set; }
	
	public Texture2D image { get; protected set; }
	
	/// <summary>
	/// A friend from the server's record. The name and picture come from the Facebook friend with
	/// the same id.
	/// </summary>
	public SocialUser(Dictionary<string, object> record, Dictionary<string, GRFacebookUser> facebookFriends, RemoteImageManager images)
	{
		_images = images;
		_worlds = new List<List<TowerCompletionData>>();
		_penguins = new List<PenguinCustomizationBase>();
		team = new PenguinTeamBase();
		
		id = record["playerId"].ToString();
		
		GRFacebookUser facebookUser;
		if (facebookFriends.TryGetValue(id, out facebookUser))
		{
			name = facebookUser.name;
			_imageUrl = facebookUser.img_url;
		}
		
		if (record.ContainsKey("lastLoginDateTime"))
		{
			lastLogin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToDouble(record["lastLoginDateTime"]));
		}
		
		string levels = RecordValue(record, "levelData");
		if (!string.IsNullOrEmpty(levels))
		{
			LevelDataFromString(levels);
		}
		
		string penguins = RecordValue(record, "penguin");
		if (!string.IsNullOrEmpty(penguins))
		{
			PenguinDataFromString(penguins);
		}
	}
	
	/// <summary>
	/// The player, from the progress kept now: worlds up to the highest one, where the map's camera
	/// snaps, and the unlocked outfits.
	/// </summary>
	public SocialUser(GRFacebookUser facebookUser, RemoteImageManager images)
	{
		_images = images;
		_worlds = new List<List<TowerCompletionData>>();
		_penguins = new List<PenguinCustomizationBase>();
		
		id = facebookUser.id;
		name = facebookUser.name;
		_imageUrl = facebookUser.img_url;
		lastLogin = DateTime.UtcNow;
		
		WorldRegistry registry = ProgressKeeper.worldRegistry;
		currentWorld = registry.highestWorld;
		currentTower = registry[currentWorld].highestLevel;
		for (int w = 0; w <= currentWorld; w++)
		{
			int lastTower = w == currentWorld ? currentTower : registry[w].towers.Length - 1;
			List<TowerCompletionData> towers = new List<TowerCompletionData>(lastTower + 1);
			for (int t = 0; t <= lastTower; t++)
			{
				towers.Add(registry[w][t]);
			}
			_worlds.Add(towers);
		}
		
		team = ProgressKeeper.wardrobe.teamInfo;
		PenguinCustomizationInfo[] outfits = ProgressKeeper.wardrobe.outfits;
		for (int i = 0; i < outfits.Length; i++)
		{
			if (outfits[i].unlocked)
			{
				_penguins.Add(outfits[i]);
			}
		}
	}
	
	/// <summary>
	/// Returns true when the picture is already here. Otherwise it is requested and imageUpdated
	/// brings it (null when the download fails).
	/// </summary>
	public bool LoadImage()
	{
		if (image != null) return true;
		
		_images.AddImage(id, _imageUrl, OnImageLoaded);
		return image != null;
	}
	
	/// <summary>
	/// The body of submitPlayerData, in the same shape as the server's friend records.
	/// </summary>
	public string ToJson()
	{
		double seconds = lastLogin.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		
		Dictionary<string, object> dict = new Dictionary<string, object> {
			{ "playerId", id },
			{ "levelData", new Dictionary<string, object> { { "value", LevelDataToString() } } },
			{ "penguin", new Dictionary<string, object> { { "value", PenguinDataToString() } } },
			{ "lastLoginDateTime", seconds }
		};
		
		return JsonUtils.DictionaryToJson(dict);
	}
	
	protected void OnImageLoaded(Texture2D tex)
	{
		image = tex;
		if (imageUpdated != null) imageUpdated(tex);
	}
	
	/// <summary>
	/// The "value" string of a record entry, or null when the entry is missing.
	/// </summary>
	protected static string RecordValue(Dictionary<string, object> record, string key)
	{
		if (!record.ContainsKey(key)) return null;
		
		Dictionary<string, object> entry = record[key] as Dictionary<string, object>;
		if (entry == null || !entry.ContainsKey("value")) return null;
		
		return entry["value"].ToString();
	}
	
	/// <summary>
	/// Worlds and towers are kept in the order listed (from 0, as written); the last numbers
	/// listed are the current world and tower.
	/// </summary>
	protected void LevelDataFromString(string data)
	{
		string[] worlds = data.Split(':');
		for (int w = 0; w + 1 < worlds.Length; w += 2)
		{
			currentWorld = int.Parse(worlds[w]);
			
			string[] towers = worlds[w + 1].Split('|');
			List<TowerCompletionData> list = new List<TowerCompletionData>(towers.Length / 2);
			for (int t = 0; t + 1 < towers.Length; t += 2)
			{
				currentTower = int.Parse(towers[t]);
				list.Add(new TowerCompletionData(towers[t + 1]));
			}
			_worlds.Add(list);
		}
	}
	
	/// <summary>
	/// Worlds and towers are numbered by their place in the lists, from 0, as they are listed.
	/// </summary>
	protected string LevelDataToString()
	{
		StringBuilder builder = new StringBuilder();
		for (int w = 0; w < _worlds.Count; w++)
		{
			if (w != 0) builder.Append(":");
			builder.Append(w);
			builder.Append(":");
			
			List<TowerCompletionData> towers = _worlds[w];
			for (int t = 0; t < towers.Count; t++)
			{
				if (t != 0) builder.Append("|");
				builder.Append(t);
				builder.Append("|");
				builder.Append(towers[t].ToString());
			}
		}
		return builder.ToString();
	}
	
	/// <summary>
	/// The team name runs to the first '|'; the outfits follow as index and text pairs.
	/// </summary>
	protected void PenguinDataFromString(string data)
	{
		int split = data.IndexOf('|');
		if (split < 0)
		{
			team = new PenguinTeamBase(data);
			return;
		}
		
		team = new PenguinTeamBase(data.Substring(0, split));
		
		string[] penguins = data.Substring(split + 1).Split(':');
		for (int i = 0; i + 1 < penguins.Length; i += 2)
		{
			_penguins.Add(new PenguinCustomizationBase(penguins[i + 1]));
		}
	}
	
	protected string PenguinDataToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(team.ToString());
		builder.Append("|");
		for (int i = 0; i < _penguins.Count; i++)
		{
			if (i != 0) builder.Append(":");
			builder.Append(i);
			builder.Append(":");
			builder.Append(_penguins[i].ToString());
		}
		return builder.ToString();
	}
}
