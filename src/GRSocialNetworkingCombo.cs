using System;
using System.Collections.Generic;

/// <summary>
/// All methods are empty, so login never completes and queries never call success or fail.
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

	public static string accessToken { get; protected set; }

	#endregion

	#region Public Methods

	public static void Initialize()
	{
	}

	public static void LogIn()
	{
	}
	
	public static void LogOut()
	{
	}
	
	public static void FQLQuery(string query, System.Action< Dictionary<string, object> > success, System.Action< string > fail)
	{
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
}
