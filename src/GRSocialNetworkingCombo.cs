using System;
using System.Collections.Generic;

/// <summary>
/// Hands every call on to GRSocialNetworkingTest, the stand-in for the Facebook service: login
/// always succeeds and FQL queries answer with its users. Initialize passes the events set here on
/// to it, so they must be set before.
/// </summary>
public class GRSocialNetworkingCombo
{	
	#region Public Delegates
	
	public static Action
		sessionOpenedEvent;

	public static Action< string >
		loginFailedEvent;
	
	#endregion

	#region Properties

	public static string accessToken { get { return GRSocialNetworkingTest.accessToken; } }

	#endregion

	#region Public Methods

	public static void Initialize()
	{
		GRSocialNetworkingTest.sessionOpenedEvent = sessionOpenedEvent;
		GRSocialNetworkingTest.loginFailedEvent = loginFailedEvent;
		GRSocialNetworkingTest.Initialize();
	}

	public static void LogIn()
	{
		GRSocialNetworkingTest.LogIn();
	}
	
	public static void LogOut()
	{
		GRSocialNetworkingTest.LogOut();
	}
	
	public static void FQLQuery(string query, System.Action< Dictionary<string, object> > success, System.Action< string > fail)
	{
		GRSocialNetworkingTest.FQLQuery( query, success, fail );
	}
	
	public static void GraphRequest(string path, Action<object> success, Action<string> fail)
	{
		GRSocialNetworkingTest.GraphRequest( path, success, fail );
	}
	
	public static void GraphRequest(string path, GRFacebook.HTTPVerb verb, Action<object> success, Action<string> fail)
	{
		GRSocialNetworkingTest.GraphRequest( path, verb, success, fail );
	}
	
	public static void GraphRequest(string path, GRFacebook.HTTPVerb verb, Dictionary<string, object> parameters, Action<object> success, Action<string> fail)
	{
		GRSocialNetworkingTest.GraphRequest( path, verb, parameters, success, fail );
	}

	#endregion
}
