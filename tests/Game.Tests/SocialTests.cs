using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J21: Facebook sign-in through the sign-in stand-in (the player is uid 0, its friends 500..5000),
/// the friends' progress from the game's server (stubs/PenguinServer, started here) on the map, and
/// the player's own progress sent to the server.
/// </summary>
public class SocialTests
{
	const int port = 8888;

	static List<List<object>> _friendReplies = new List<List<object>>();
	static List<string> _friendErrors = new List<string>();

	[Fact]
	public void SignedInPlayerSeesAFriendAtItsTowerAndSubmitsItsOwnProgress()
	{
		PenguinServer.Start(port);
		try
		{
			StartSocial();
			WorldData arctic = ProgressKeeper.worldRegistry[1];

			// The friend "friend 0" (uid 500) has reached tower 2 and sends its progress as
			// SocialProgress.SubmitData does; the sign-in stand-in only ever signs in uid 0.
			Unlock(arctic, 2);
			GRPenguinSocial.SubmitPlayerData(new SocialUser(new GRFacebookUser("500", "friend 0", null), null));
			EngineHost.Frames(2);

			// The player is at tower 4 and taps Facebook on the map.
			Unlock(arctic, 4);
			UIMapManager map = BuildFriendMap();
			GameObject button = new GameObject("facebook");
			button.AddComponent<UIFacebookButton>();
			EngineHost.Frame();
			button.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
			EngineHost.Frames(5);

			Assert.False(button.activeSelf);
			Assert.True(ProgressKeeper.socialProgress.friendsLoaded);
			Assert.Single(ProgressKeeper.socialProgress.friends);
			// A tap on tower 2's marker spot opens the tabs with the friend; none stands at the
			// player's own tower.
			Assert.True(map.SelectElement(RayDownAtMarker(2)));
			Assert.Equal("friend 0", map.socialTabs.names[0].text);
			Assert.False(map.socialTabs.tabs[1].activeSelf);
			Assert.False(map.SelectElement(RayDownAtMarker(4)));
			// The map built again, as on the return from a level, shows the friends loaded before.
			Assert.True(BuildFriendMap().SelectElement(RayDownAtMarker(2)));

			// Back on the menu after passing tower 5 the menu submits. The player then logs out, so
			// its own flow ignores the friend's login, and the friend (as above) asks for uid 0.
			Unlock(arctic, 5);
			ProgressKeeper.socialProgress.SubmitData();
			EngineHost.Frames(2);
			GRFacebook.LogOut();
			GRPenguinSocial.Login("500");
			EngineHost.Frames(2);
			Dictionary<string, GRFacebookUser> friendsOfFriend = new Dictionary<string, GRFacebookUser>();
			friendsOfFriend["0"] = new GRFacebookUser("0", "player", null);
			_friendReplies.Clear();
			GRPenguinSocial.UpdateFriends("500", friendsOfFriend);
			EngineHost.Frames(2);

			Assert.Single(_friendReplies);
			SocialUser player = new SocialUser((Dictionary<string, object>)_friendReplies[0][0], friendsOfFriend, null);
			Assert.Equal("0", player.id);
			Assert.Equal(1, player.currentWorld);
			Assert.Equal(5, player.currentTower);
			Assert.Empty(_friendErrors);
		}
		finally
		{
			PenguinServer.Stop();
		}
	}

	[Fact]
	public void AReplyHoldingAnErrorFailsTheCall()
	{
		PenguinServer.Start(port);
		try
		{
			StartSocial();

			// uid 777 never logged in, so the server answers 200 OK with an "error" object.
			GRPenguinSocial.UpdateFriends("777", new Dictionary<string, GRFacebookUser>());
			EngineHost.Frames(2);

			Assert.Empty(_friendReplies);
			Assert.Single(_friendErrors);
			Assert.Contains("\"error\"", _friendErrors[0]);
			Assert.False(ProgressKeeper.socialProgress.friendsLoaded);
		}
		finally
		{
			PenguinServer.Stop();
		}
	}

	/// <summary>
	/// A fresh launch's social set-up (GameLauncher's order), pointed at the server stand-in, with
	/// the server client's results recorded by listeners added before it copies them.
	/// </summary>
	static void StartSocial()
	{
		TestEngine.Fresh();
		GRPenguinServer.useTestServer = true;
		GoKitLite.init();
		_friendReplies.Clear();
		_friendErrors.Clear();
		GRPenguinSocial.friendsUpdatedEvent += delegate(List<object> records) { _friendReplies.Add(records); };
		GRPenguinSocial.friendsUpdatedFailedEvent += delegate(string error) { _friendErrors.Add(error); };
		AdventureBeaksIAP.Initialize();
		ProgressKeeper.Initialize();
	}

	static void Unlock(WorldData world, int lastTower)
	{
		for (int t = 0; t <= lastTower; t++)
		{
			world[t].Unlock();
		}
	}

	/// <summary>
	/// Straight down onto where a friend's marker on the tower stands (BuildFriendMap's spacing).
	/// </summary>
	static Ray RayDownAtMarker(int tower)
	{
		return new Ray(new Vector3(tower * 10, 10, 6.5f), Vector3.down);
	}

	/// <summary>
	/// The friends' part of the map scene: the Arctic towers 10 units apart along x, the marker
	/// manager with its marker prefab (markers 5 units behind their tower) and the social tabs with
	/// two tabs. The map manager itself stays inactive: only its SelectElement is used.
	/// </summary>
	static UIMapManager BuildFriendMap()
	{
		GameObject mapObject = new GameObject("map");
		mapObject.SetActive(false);
		UIMapManager map = mapObject.AddComponent<UIMapManager>();
		List<UIMapLevel> levels = new List<UIMapLevel>();
		for (int t = 0; t < ProgressKeeper.worldRegistry[1].towers.Length; t++)
		{
			GameObject levelObject = new GameObject("level");
			levelObject.SetActive(false);
			levelObject.transform.position = new Vector3(t * 10, 0, 0);
			UIMapLevel level = levelObject.AddComponent<UIMapLevel>();
			level.worldIndex = 1;
			level.towerIndex = t;
			map.AddElement(level);
			levels.Add(level);
		}

		GameObject markerPrefab = EngineHost.CreatePrefab("marker");
		UIMapMarker marker = markerPrefab.AddComponent<UIMapMarker>();
		marker.pictureRenderer = markerPrefab.AddComponent<MeshRenderer>();
		GameObject markersObject = new GameObject("markers");
		markersObject.SetActive(false);
		map.markers = markersObject.AddComponent<UIMapMarkerManager>();
		map.markers.marker = marker;
		map.markers.markerOffset = new Vector3(0, 0, 5);
		markersObject.SetActive(true);
		map.markers.Initialize(levels);

		GameObject tabsObject = new GameObject("tabs");
		tabsObject.SetActive(false);
		UISocialTabs tabs = tabsObject.AddComponent<UISocialTabs>();
		tabs.panel = tabsObject.AddComponent<AnimateShownHidden>();
		tabs.tabs = new GameObject[2];
		tabs.names = new tk2dTextMesh[2];
		tabs.pictures = new MeshRenderer[2];
		for (int i = 0; i < 2; i++)
		{
			tabs.tabs[i] = new GameObject("tab");
			tabs.names[i] = tabs.tabs[i].AddComponent<tk2dTextMesh>();
			tabs.pictures[i] = tabs.tabs[i].AddComponent<MeshRenderer>();
		}
		tabsObject.SetActive(true);
		map.socialTabs = tabs;
		return map;
	}
}
