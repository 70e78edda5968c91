using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the player lights that are drawn (PlayerLight.Draw) into the lighting pass. Lights
/// register themselves in Awake; destroyed ones are dropped at the next registration.
/// </summary>
public class RenderLighting
{
	protected static List<PlayerLight> _lights = new List<PlayerLight>();
	
	public static void RegisterLight(PlayerLight light)
	{
		// Lights from an unloaded scene compare equal to null.
		_lights.RemoveAll(delegate(PlayerLight l){ return l == null; });
		
		if (!_lights.Contains(light))
		{
			_lights.Add(light);
		}
	}
}
