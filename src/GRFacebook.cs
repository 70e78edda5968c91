/*
 * Wraps a social-network login and FQL query API behind static calls, forwarding every request to
 * GRSocialNetworkingCombo and turning its callbacks into static events and user records.
 * Initialize hooks OnLoggedIn and OnLoginFailed into the combo layer before that layer starts;
 * without it, login results never reach this class. Query helpers send a fixed FQL string and pass
 * the reply through ProcessUserData or ProcessFriendsData to build GRFacebookUser objects. The
 * reply is a dictionary whose "data" entry holds a list of row dictionaries. loggedIn and
 * accessToken are shared static state updated by the login handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRFacebookUser
{
	public string id;
	public string name;
	public string img_url;

	public GRFacebookUser(string i, string n, string img)
	{
		id = i;
		name = n;
		img_url = img;
	}

	/// <summary>
	/// Builds a user from one FQL row. "uid" must be boxed as a long, or the cast throws, and a
	/// missing key throws too. Name and picture use as-casts, so a value of another type yields
	/// null.
	/// </summary>
	public GRFacebookUser(Dictionary< string, object > data)
	{
		id = ((long)data["uid"]).ToString();
		name = data["name"] as string;
		img_url = data["pic_small"] as string;
	}
}

public class GRFacebook : MonoBehaviour
{
	#region Constants

	public enum HTTPVerb
	{
		GET,
		POST,
		PUT,
		DELETE
	}

	public const string PLAYER_INFO_QUERY = "SELECT uid, name, pic_small FROM user WHERE uid=me()";
	public const string FRIENDS_QUERY = "SELECT uid, name, pic_small FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())";
	public const string FRIENDS_WITH_APP_QUERY = "SELECT uid, name, pic_small FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) AND is_app_user = 1";

	#endregion

	#region Public Fields

	public static event Action sessionOpenedEvent;
	public static event Action< string > loginFailedEvent;
	public static event Action loggedOutEvent;

	public static string accessToken	{ get; protected set; }
	public static bool loggedIn			{ get; protected set; }
	
	#endregion

	#region Protected Fields

	protected static bool _initialized = false;

	#endregion

	#region Public Methods
	
	public static void Initialize()
	{
		// Guarded so that repeated calls don't rehook the handlers or re-run the combo layer's
		// Initialize.
		if( _initialized )
			return;

		_initialized = true;

		// These handlers must be set before the Initialize call below, because the combo layer
		// copies them on to its own backend at that point.
		GRSocialNetworkingCombo.sessionOpenedEvent = OnLoggedIn;
		GRSocialNetworkingCombo.loginFailedEvent = OnLoginFailed;

		GRSocialNetworkingCombo.Initialize();
	}

	public static void LogIn()
	{
		if( loggedIn )
			return;

		// Set before the request, so further calls return early while a login is pending; only
		// OnLoginFailed or OnLoggedOut clears it.
		loggedIn = true;

		GRSocialNetworkingCombo.LogIn();
	}
	
	public static void LogOut()
	{
		GRSocialNetworkingCombo.LogOut();

		// Runs whether or not a session was open, and accessToken keeps its last value.
		OnLoggedOut();
	}
	
	public static void FQLQuery(string query, System.Action< Dictionary<string, object> > success, System.Action< string > fail)
	{
		GRSocialNetworkingCombo.FQLQuery( query, success, fail );
	}
	
	public static void GraphRequest(string path, Action<object> success, Action<string> fail)
	{
		GRSocialNetworkingCombo.GraphRequest( path, success, fail );
	}
	
	public static void GraphRequest(string path, HTTPVerb verb, Action<object> success, Action<string> fail)
	{
		GRSocialNetworkingCombo.GraphRequest( path, verb, success, fail );
	}
	
	public static void GraphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<object> success, Action<string> fail)
	{
		GRSocialNetworkingCombo.GraphRequest( path, verb, parameters, success, fail );
	}

	public static void GetUserInfo(Action< GRFacebookUser > success, Action<string> fail)
	{
		FQLQuery(
			PLAYER_INFO_QUERY,
			delegate(Dictionary<string, object> data)
			{
				ProcessUserData( data, success );
			},
			fail
		);
	}

	public static void GetFriends(Action< List<GRFacebookUser> > success, Action<string> fail)
	{
		FQLQuery(
			FRIENDS_QUERY,
			delegate(Dictionary<string, object> data)
			{
				ProcessFriendsData( data, success );
			},
			fail
		);
	}
	
	public static void GetFriendsWithApp(Action< List<GRFacebookUser> > success, Action<string> fail)
	{
		FQLQuery(
			FRIENDS_WITH_APP_QUERY,
			delegate(Dictionary<string, object> data)
			{
				ProcessFriendsData( data, success );
			},
			fail
		);
	}

	#endregion

	#region Protected Methods

	protected static void OnLoggedIn()
	{
		loggedIn = true;
		accessToken = GRSocialNetworkingCombo.accessToken;
		if( sessionOpenedEvent != null )
			sessionOpenedEvent();
	}

	protected static void OnLoginFailed( string error )
	{
		loggedIn = false;
		if( loginFailedEvent != null )
			loginFailedEvent( error );
	}

	protected static void OnLoggedOut()
	{
		loggedIn = false;

		if( loggedOutEvent != null )
			loggedOutEvent();
	}

	protected static void ProcessUserData(Dictionary< string, object > data, System.Action< GRFacebookUser > callback)
	{
		// Only the first row is used. If that row is not a dictionary, the message is logged and
		// neither the success nor the fail callback runs.
		Dictionary< string, object > user = ( data[ "data" ] as List< object > )[ 0 ] as Dictionary< string, object >;

		if( user == null )
		{
			Debug.Log( "User data info is null!" );
			return;
		}

		if( callback != null )
			callback( new GRFacebookUser( user ) );
	}

	protected static void ProcessFriendsData(Dictionary< string, object > data, System.Action< List< GRFacebookUser > > callback)
	{
		List< object > friends = data[ "data" ] as List< object >;

		if( friends == null )
		{
			Debug.Log( "Friends list is null!" );
			return;
		}

		// Capacity matches the row count, but rows that are not dictionaries are skipped, so the
		// list can be shorter. Empty data yields an empty list.
		List< GRFacebookUser > users = new List< GRFacebookUser >( friends.Count );

		for( int i=0; i<friends.Count; i++ )
		{
			Dictionary< string, object > friend = friends[ i ] as Dictionary< string, object >;

			if( friend == null )
				continue;
			
			users.Add( new GRFacebookUser( friend ) );
		}

		if( callback != null )
			callback( users );
	}

	#endregion
}
