using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Runs the social flow: once Facebook opens a session, the player's info is read, the game's
/// server is logged in to, the player's progress is submitted and the friends who play are fetched
/// with their progress from the server. The friends' pictures go through one RemoteImageManager.
/// </summary>
public class SocialProgress
{
	public event Action friendsListUpdated;
	public event Action loggedOut;
	
	protected RemoteImageManager _images;
	protected GRFacebookUser _player;
	protected bool _serverLoggedIn;
	protected Dictionary<string, GRFacebookUser> _facebookFriends;
	
	/// <summary>
	/// True once the server has answered with the friends; false again after logging out.
	/// </summary>
	public bool friendsLoaded { get; protected set; }
	
	public List<SocialUser> friends { get; protected set; }
	
	/// <summary>
	/// The MonoBehaviour runs the server requests and the picture downloads, so it must stay alive.
	/// </summary>
	public SocialProgress(MonoBehaviour mb)
	{
		friends = new List<SocialUser>();
		_facebookFriends = new Dictionary<string, GRFacebookUser>();
		_images = new RemoteImageManager(mb);
		
		GRFacebook.sessionOpenedEvent += OnSessionOpened;
		GRFacebook.loginFailedEvent += OnFailed;
		GRFacebook.loggedOutEvent += OnLoggedOut;
		
		// GRPenguinSocial copies its listeners when it initializes, so they are added first.
		GRPenguinSocial.loginFinishedEvent += OnServerLoggedIn;
		GRPenguinSocial.loginFailedEvent += OnFailed;
		GRPenguinSocial.friendsUpdatedEvent += OnServerFriends;
		GRPenguinSocial.friendsUpdatedFailedEvent += OnFailed;
		GRPenguinSocial.submitPlayerDataFailedEvent += OnFailed;
		GRPenguinSocial.Initialize(mb);
		
		GRFacebook.Initialize();
	}
	
	/// <summary>
	/// Sends the player's progress as it is now; does nothing until the server login has finished.
	/// </summary>
	public void SubmitData()
	{
		if (!_serverLoggedIn) return;
		
		GRPenguinSocial.SubmitPlayerData(new SocialUser(_player, _images));
	}
	
	protected void OnSessionOpened()
	{
		GRFacebook.GetUserInfo(OnUserInfo, OnFailed);
	}
	
	protected void OnUserInfo(GRFacebookUser user)
	{
		_player = user;
		GRPenguinSocial.Login(user.id);
	}
	
	protected void OnServerLoggedIn()
	{
		// A logout before the server answered leaves no player to go on with.
		if (_player == null) return;
		
		_serverLoggedIn = true;
		SubmitData();
		GRFacebook.GetFriendsWithApp(OnFacebookFriends, OnFailed);
	}
	
	protected void OnFacebookFriends(List<GRFacebookUser> users)
	{
		if (!_serverLoggedIn) return;
		
		_facebookFriends.Clear();
		for (int i = 0; i < users.Count; i++)
		{
			_facebookFriends[users[i].id] = users[i];
		}
		
		GRPenguinSocial.UpdateFriends(_player.id, _facebookFriends);
	}
	
	/// <summary>
	/// Replaces the friend list with the server's records; the old friends' pictures may then be
	/// reused by the image cache.
	/// </summary>
	protected void OnServerFriends(List<object> records)
	{
		if (!_serverLoggedIn) return;
		
		ReleaseImages();
		
		List<SocialUser> users = new List<SocialUser>(records.Count);
		for (int i = 0; i < records.Count; i++)
		{
			Dictionary<string, object> record = records[i] as Dictionary<string, object>;
			if (record == null) continue;
			
			users.Add(new SocialUser(record, _facebookFriends, _images));
		}
		
		friends = users;
		friendsLoaded = true;
		if (friendsListUpdated != null) friendsListUpdated();
	}
	
	protected void OnLoggedOut()
	{
		ReleaseImages();
		
		_player = null;
		_serverLoggedIn = false;
		_facebookFriends.Clear();
		friends = new List<SocialUser>();
		friendsLoaded = false;
		if (loggedOut != null) loggedOut();
	}
	
	protected void OnFailed(string error)
	{
		Debug.Log("Social error: " + error);
	}
	
	protected void ReleaseImages()
	{
		for (int i = 0; i < friends.Count; i++)
		{
			_images.RemoveImage(friends[i].id);
		}
	}
}
