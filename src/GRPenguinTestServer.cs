/*
 * Stands in for GRPenguinServer with the same static callbacks and entry points. It answers each
 * request after about one second of real time, with no network traffic. Initialize stores the
 * MonoBehaviour that runs the delay coroutines and must come before any request. UpdateFriends
 * builds a record for each friend except the player, holding random level progress, a random
 * penguin team and the current time, and passes the list to friendsUpdatedEvent when the delay
 * ends. Login and SubmitPlayerData ignore their arguments and report success whenever a handler is
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;


/**
 * The purpose of this class is to test the client-side code of the social
 * aspect of the game without having to worry about the server response. This
 * class emulates the asynchronous communication between the client and server.
 */
public class GRPenguinTestServer
{
	public static System.Action loginFinishedEvent;
	public static System.Action<string> loginFailedEvent;
	
	public static System.Action<List<object>> friendsUpdatedEvent;
	public static System.Action<string> friendsUpdatedFailedEvent;
	
	public static System.Action submitPlayerDataFinishedEvent;
	public static System.Action<string> submitPlayerDataFailedEvent;

	protected static bool _initialized = false;
	protected static MonoBehaviour _coroutineSurrogate;


	public static void Initialize(MonoBehaviour mb)
	{
		if (_initialized) return;
		
		_initialized = true;
		_coroutineSurrogate = mb;
	}
	
	public static void Login(string playerId)
	{
		_coroutineSurrogate.StartCoroutine(DelayedLogin());
	}
	
	public static void UpdateFriends(string playerId, Dictionary<string, GRFacebookUser> friends)
	{
		List<object> users = new List<object>(friends.Count);
		foreach (string id in friends.Keys)
		{
			if (id == playerId) continue;
			
			Dictionary<string, object> dict = new Dictionary<string, object> { {
				"playerId", id }, {
				"levelData", TestWorldData() }, {
				"penguin", TestPenguinData() }, {
				"lastLoginDateTime", TestLoginData()
			} };
			users.Add(dict);
		}
		_coroutineSurrogate.StartCoroutine(DelayedUpdateFriends(users));
	}
	
	public static void SubmitPlayerData(SocialUser player)
	{
		_coroutineSurrogate.StartCoroutine(DelayedDataSubmit());
	}


	protected static IEnumerator DelayedLogin()
	{
		// realtimeSinceStartup is not scaled by Time.timeScale, so the wait lasts one second even
		// when game time is slowed or paused.
		float target = Time.realtimeSinceStartup + 1;
		while (Time.realtimeSinceStartup < target) yield return 0;
		if (loginFinishedEvent != null) loginFinishedEvent();
	}
	
	protected static IEnumerator DelayedUpdateFriends(List<object> users)
	{
		float target = Time.realtimeSinceStartup + 1;
		while (Time.realtimeSinceStartup < target) yield return 0;
		
		if (friendsUpdatedEvent != null) friendsUpdatedEvent(users);
	}
	
	protected static IEnumerator DelayedDataSubmit()
	{
		float target = Time.realtimeSinceStartup + 1;
		while (Time.realtimeSinceStartup < target) yield return 0;
		if (submitPlayerDataFinishedEvent != null) submitPlayerDataFinishedEvent();
	}
	
	
	// Test MiniJSON structure - where to and from server
	protected static Dictionary<string, object> TestWorldData()
	{
		// Integer Range excludes its upper bound, so world is 1 to worlds.Length-1 and tower is 0
		// to that world's tower count minus one. Every earlier world is listed with all of its
		// towers.
		int world = UnityEngine.Random.Range(1, ProgressKeeper.worldRegistry.worlds.Length);
		int tower = UnityEngine.Random.Range(0, ProgressKeeper.worldRegistry[world].towers.Length);
		
		StringBuilder builder = new StringBuilder();
		// With world 1, tower 0 and two towers in world 0, the result is "0:0|d|1|d:1:0|d", where
		// each d is one tower's comma-separated record.
		for (int w = 0; w <= world; ++w) {
			if (w != 0) builder.Append(":");
			builder.Append(w);
			builder.Append(":");
			
			int maxTower = w == world ? tower : ProgressKeeper.worldRegistry[w].towers.Length-1;
			for (int t = 0; t <= maxTower; t++) {
				if (t != 0) builder.Append("|");
				builder.Append(t);
				builder.Append("|");
				
				int level = UnityEngine.Random.Range(0, 350);
				int lives = UnityEngine.Random.Range(0, 10);
				int artifacts = UnityEngine.Random.Range(0, 10);
				float time = UnityEngine.Random.Range(0f, 180f);
				int stars = UnityEngine.Random.Range(0, 9);
				uint blacksouls = 0;
				// Sets the lowest stars bits, so stars 3 gives 7 and stars 8 gives 255.
				for (int i = 0; i < stars; ++i) blacksouls |= (uint)(1 << i);
				// The phoenixgate value is 0 to 3 only when all eight stars are set, and 0
				// otherwise.
				int phoenixgate = stars == 8 ? UnityEngine.Random.Range(0, 4) : 0;
				
				builder.Append(level+","+lives+","+artifacts+","+time+","+phoenixgate+","+blacksouls);
			}
		}
		
		Dictionary<string, object> dict = new Dictionary<string, object> { {
			"value", builder.ToString() } };
		
		return dict;
	}
	
	protected static Dictionary<string, object> TestPenguinData()
	{
		int teamSize = UnityEngine.Random.Range(5, 11);
		StringBuilder builder = new StringBuilder();
		
		// Five to ten penguins follow the label, giving for example "Friends'
		// Team|0:penguin,h,t,a,s:1:penguin,...".
		builder.Append("Friends' Team");
		builder.Append("|");
		for (int i = 0; i < teamSize; ++i) {
			if (i != 0) builder.Append(":");
			builder.Append(i);
			builder.Append(":");
			builder.Append(TestPenguin());
		}
		
		Dictionary<string, object> dict = new Dictionary<string, object> { {
			"value", builder.ToString() } };
		
		return dict;
	}
	
	protected static string TestPenguin()
	{
		int hat = RandomClothingItem(ProgressKeeper.wardrobe.hats);
		int torso = RandomClothingItem(ProgressKeeper.wardrobe.torsos);
		int acc = RandomClothingItem(ProgressKeeper.wardrobe.accessories);
		int skin = RandomClothingItem(ProgressKeeper.wardrobe.skins);
		
		return "penguin,"+hat+","+torso+","+acc+","+skin;
	}

	protected static double TestLoginData()
	{
		// Seconds since the Unix epoch in UTC, as a double that keeps the fractional part.
		DateTime time = DateTime.UtcNow;
		DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		return time.Subtract(baseTime).TotalSeconds;
	}

	protected static int RandomClothingItem(ClothingCollection collection)
	{
		// Each rarity tier is equally likely, then one item inside it is picked; the chosen tier
		// must hold at least one item, or indexing throws.
		int rarity = UnityEngine.Random.Range(0, 3);
		
		switch (rarity) {
		case 0:
			int rando = UnityEngine.Random.Range(0, collection.common.Length);
			return collection.common[rando].id;
		case 1:
			rando = UnityEngine.Random.Range(0, collection.uncommon.Length);
			return collection.uncommon[rando].id;
		default:
			rando = UnityEngine.Random.Range(0, collection.rare.Length);
			return collection.rare[rando].id;
		}
	}
}
