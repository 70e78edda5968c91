/*
 * Sends the game's social requests as JSON POSTs and reports each outcome through static callback
 * fields. Initialize must run first with a MonoBehaviour, because every request runs as a
 * coroutine on it, and later calls to Initialize are ignored. Each public request builds a JSON
 * body and starts Post, which waits for the WWW to finish and then calls the matching On handler.
 * That handler invokes the public Action only if one is set. useTestServer picks the base address
 * each time a URL property is read, so changing it affects the next request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;


public class GRPenguinServer
{
	private const string testUrl = "http://localhost:8888/_ah/api/socialPenguin";
	private const string serverUrl = "https://socialserver.example/_ah/api/socialPenguin";
	private const string version = "/v1";

	/// <summary>
	/// True sends the requests to testUrl (this machine, where stubs/PenguinServer listens) instead
	/// of serverUrl; runs and tests set it.
	/// </summary>
	public static bool useTestServer = false;

	private static string completeUrl { get { return (useTestServer ? testUrl : serverUrl) + version; } }
	private static string loginUrl { get { return completeUrl + "/login"; } }
	private static string friendsUrl { get { return completeUrl + "/friendlyPenguins"; } }
	private static string playerDataUrl { get { return completeUrl + "/submitPlayerData"; } }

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
		Dictionary<string, object> dict = new Dictionary<string, object> {
			{ "userid", playerId },
			{ "fbToken", GRFacebook.accessToken }
		};
		string json = JsonUtils.DictionaryToJson(dict);
		
		_coroutineSurrogate.StartCoroutine(
			Post(loginUrl, json, OnLoginSuccess, OnLoginFailed)
		);
	}

	public static void UpdateFriends(string playerId, Dictionary<string, GRFacebookUser> friends)
	{
		StringBuilder builder = new StringBuilder();
		// With keys "a", "p" and "b" and playerId "p", the loop produces "a,b," and the trim below
		// leaves "a,b".
		foreach (string id in friends.Keys)
		{
			// Make sure to not include the id of the Player
			if (id == playerId) continue;

			builder.Append(id);
			builder.Append(","); // Add comma separation between ids
		}
		// The length check keeps an empty friend list from calling Remove with a negative start
		// index, so an empty list is sent as an empty string.
		if (builder.Length > 0) builder.Remove(builder.Length-1, 1); // Remove last comma

		// The cs value hashes the player id, the joined list and the Facebook token in that order,
		// so it covers exactly the list string sent in friendList.
		Dictionary<string, object> dict = new Dictionary<string, object> {
			{ "userid", playerId },
			{ "friendList", builder.ToString() },
			{ "cs", GRHash.GetHash(playerId + builder.ToString() + GRFacebook.accessToken) }
		};
		string json = JsonUtils.DictionaryToJson(dict);
		
		_coroutineSurrogate.StartCoroutine(
			Post(friendsUrl, json, OnGetFriendsSuccess, OnGetFriendsFailed)
		);
	}

	public static void SubmitPlayerData(SocialUser player)
	{
		_coroutineSurrogate.StartCoroutine(
			Post(playerDataUrl, player.ToJson(), OnSubmitPlayerDataSuccess, OnSubmitPlayerDataFailed)
		);
	}


	protected static void OnLoginSuccess(WWW www)
	{
		if (loginFinishedEvent != null) loginFinishedEvent();
	}
	
	protected static void OnLoginFailed(string error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}
	
	protected static void OnGetFriendsSuccess(WWW www)
	{
		// The body must decode to a JSON object; its "items" array becomes the list, and without
		// that key subscribers get an empty list.
		List<object> objList = JsonUtils.ListFromJson(www.text);
		if (friendsUpdatedEvent != null) friendsUpdatedEvent(objList);
	}
	
	protected static void OnGetFriendsFailed(string error)
	{
		if (friendsUpdatedFailedEvent != null) friendsUpdatedFailedEvent(error);
	}
	
	protected static void OnSubmitPlayerDataSuccess(WWW www)
	{
		if (submitPlayerDataFinishedEvent != null) submitPlayerDataFinishedEvent();
	}
	
	protected static void OnSubmitPlayerDataFailed(string error)
	{
		if (submitPlayerDataFailedEvent != null) submitPlayerDataFailedEvent(error);
	}


	#region HTTP Requests

	protected static IEnumerator Post(string url, string json, Action<WWW> success, Action<string> fail)
	{
		WWW www = CreatePostWWW(url, json);
		// Yielding the WWW suspends the coroutine until the request completes, so the error check
		// below sees the finished response.
		yield return www;
		string error = GetErrorMessage(www);
		if (error == null) success(www);
		else fail(error);
	}
	
	protected static WWW CreatePostWWW(string postUrl, string jsonData)
	{
		// Starts from the default form headers and overwrites only Content-Type, so the body is
		// sent as JSON rather than form data.
		Hashtable headers = new WWWForm().headers;
		headers["Content-Type"] = "application/json"; // Custom header, WWW class does not have an html content type enum by default.
		return new WWW(postUrl, Encoding.UTF8.GetBytes(jsonData), headers);
	}
	
	/// <summary>
	/// A transport error takes precedence over the body check, and a null result is what Post
	/// treats as success.
	/// </summary>
	protected static string GetErrorMessage(WWW www)
	{
		if (!String.IsNullOrEmpty(www.error)) return www.error;
		if (www.text.Contains("\"error\"")) return www.text; // The server returns 200 OK, but puts the error back as if there is an error 400 or 500
		return null;
	}
	
	#endregion
}
