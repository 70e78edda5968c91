/*
 * Answers login and FQL calls locally and synchronously. LogIn sets a fixed access token and
 * raises sessionOpenedEvent inside the same call. FQL queries get rows generated from the query
 * text. Login never fails, and Graph requests return without calling either callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class GRSocialNetworkingTest
{
	#region Public Delegates
	
	public static Action
		sessionOpenedEvent;

	public static Action< string >
		loginFailedEvent;
	
	#endregion
	
	#region Properties

	public static string accessToken { get; protected set; }
	
	#endregion

	#region Public Methods

	public static void Initialize()
	{
	}

	public static void LogIn() { OnSessionOpened(); }
	
	public static void LogOut()
	{
	}

	public static void FQLQuery(string query, System.Action< Dictionary<string, object> > success, System.Action< string > fail)
	{
		CreateTestFQLCallback( query, success, fail );
	}
	
	public static void GraphRequest(string path, Action<object> success, Action<string> fail)
	{
	}
	
	public static void GraphRequest(string path, GRFacebook.HTTPVerb verb, Action<object> success, Action<string> fail)
	{
	}
	
	public static void GraphRequest(string path, GRFacebook.HTTPVerb verb, Dictionary<string, object> parameters, Action<object> success, Action<string> fail)
	{
	}

	#endregion

	#region Protected Methods

	protected static void OnSessionOpened()
	{
		accessToken = "testy_token";
		
		if( sessionOpenedEvent != null )
			sessionOpenedEvent();
	}

	protected static void CreateTestFQLCallback(string query, System.Action< Dictionary<string, object> > success, System.Action< string > fail)
	{
		// Fields are added only when the query text names them; the checks are plain
		// case-sensitive substring tests.
		bool wantsID = query.Contains( "uid" );
		bool wantsName = query.Contains( "name" );
		bool wantsPic = query.Contains( "pic_small" );

		List< object > objs = new List<object>( 10 );

		// Any query containing "IN", as the friend-list queries do, gets ten friend rows; any
		// other query gets one player row with uid 0.
		if( query.Contains( "IN" ) )
		{
			for( int i=0; i<10; i++ )
			{
				Dictionary<string, object> user = new Dictionary<string, object>();

				// Ids are boxed as long, which GRFacebookUser's cast requires, and run 500, 1000
				// and so on: i=0 gives 500 and i=9 gives 5000.
				if( wantsID )
					user.Add( "uid", (long)((i+1) * 500) );

				if( wantsName )
					user.Add( "name", "friend "+i );

				if( wantsPic )
					user.Add( "pic_small", "http://i.lvme.me/amh480x.jpg" );

				objs.Add( user );
			}
		}
		else
		{
			Dictionary<string, object> user = new Dictionary<string, object>();

			if( wantsID )
				user.Add( "uid", 0L );

			if( wantsName )
				user.Add( "name", "player" );

			if( wantsPic )
				user.Add( "pic_small", "http://i.lvme.me/amh480x.jpg" );

			objs.Add( user );
		}
		
		Dictionary< string, object > testData = new Dictionary<string, object>() {
			{ "data", objs }
		};

		// The fail callback is never used here; success receives the dictionary before this method
		// returns.
		if( success != null )
			success( testData );
	}
	
	/// <summary>
	/// Routes a result: a non-empty error goes only to fail, otherwise data goes to success, and
	/// null callbacks are skipped.
	/// </summary>
	protected static void OnGraphRequestCompleted(string error, object data, Action<object> success, Action<string> fail)
	{
		if( !string.IsNullOrEmpty( error ) )
		{
			if( fail != null )
				fail( error );
			
			return;
		}
		
		if( success != null )
			success( data );
	}

	#endregion
}
