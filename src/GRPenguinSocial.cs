/*
 * Exposes the social calls and events to the rest of the game and forwards each call to
 * GRPenguinServer. Initialize copies the current handlers of its six events into GRPenguinServer's
 * callback fields. It then initializes that class with the given MonoBehaviour, and repeat calls
 * are ignored.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class GRPenguinSocial
{
	public static event System.Action loginFinishedEvent;
	public static event System.Action<string> loginFailedEvent;
	
	public static event System.Action<List<object>> friendsUpdatedEvent;
	public static event System.Action<string> friendsUpdatedFailedEvent;
	
	public static event System.Action submitPlayerDataFinishedEvent;
	public static event System.Action<string> submitPlayerDataFailedEvent;
	
	
	protected static bool _initialized = false;
	
	public static void Initialize(MonoBehaviour mb)
	{
		if (_initialized) return;
		_initialized = true;
		
		// Delegates are immutable, so this copies only the subscribers present right now; handlers
		// added after Initialize are never reached, so subscribe first.
		GRPenguinServer.loginFinishedEvent					= loginFinishedEvent;
		GRPenguinServer.loginFailedEvent					= loginFailedEvent;
		
		GRPenguinServer.friendsUpdatedEvent					= friendsUpdatedEvent;
		GRPenguinServer.friendsUpdatedFailedEvent			= friendsUpdatedFailedEvent;
		
		GRPenguinServer.submitPlayerDataFinishedEvent			= submitPlayerDataFinishedEvent;
		GRPenguinServer.submitPlayerDataFailedEvent			= submitPlayerDataFailedEvent;
		
		GRPenguinServer.Initialize(mb);
	}
	
	public static void Login(string playerId)
	{
		GRPenguinServer.Login(playerId);
	}
	
	public static void UpdateFriends(string playerId, Dictionary<string, GRFacebookUser> friends)
	{
		GRPenguinServer.UpdateFriends(playerId, friends);
	}

	public static void SubmitPlayerData(SocialUser player)
	{
		GRPenguinServer.SubmitPlayerData(player);
	}
}
