/*
 * Keeps one persistent MonoBehaviour whose public instance methods re-raise static events for
 * login, friend loading and player data submission. GetInstance creates it on first use on a new
 * GameObject that survives scene loads. Each method raises its event only when it has subscribers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GRPenguinServerManager : MonoBehaviour
{
	private static GRPenguinServerManager	_instance = null;
	
	public static event Action				submitPlayerDataFinishedEvent;
    public static event Action<string>		submitPlayerDataFailedEvent;
   	
	public static event Action<string>		friendlyPenguinsFailedEvent;
	public static event Action<List<GRFriendlyPenguin>>	friendlyPenguinsFinishedEvent;

	public static event Action				loginFinishedEvent;
	public static event Action<string>		loginFailedEvent;


	public static GRPenguinServerManager GetInstance()
	{
		if(_instance == null)
		{
			GameObject gameObject = new GameObject("GRPenguinServerManager");
			DontDestroyOnLoad(gameObject);
			// Adds the component by its type name and casts the result back to this class.
			_instance = gameObject.AddComponent("GRPenguinServerManager") as GRPenguinServerManager;
		}
		
		return _instance;
	}

	public void submitPlayerDataFailed(string error)
	{
		if (submitPlayerDataFailedEvent != null)
			submitPlayerDataFailedEvent(error);
	}
	
	/// <summary>
	/// The string argument is ignored, and subscribers receive no value.
	/// </summary>
	public void submitPlayerDataFinished(string empty)
	{
		if (submitPlayerDataFinishedEvent != null)
			submitPlayerDataFinishedEvent();
	}
	
	public void friendlyPenguinsFailed(string error)
	{
		if (friendlyPenguinsFailedEvent != null )
			friendlyPenguinsFailedEvent(error);
	}
	
	public void friendlyPenguinsFinished(List<GRFriendlyPenguin> friends)
	{
		if (friendlyPenguinsFinishedEvent != null)
			friendlyPenguinsFinishedEvent(friends);
	}
	
	
	public void loginFailed(string error)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(error);
	}
	
	public void loginFinished()
	{
		if (loginFinishedEvent != null)
			loginFinishedEvent();
	}
}
