/*
 * Level object that shows a gesture hint once the player's time reaches its x position, and frees
 * itself at level start once the tutorial is complete.
 */
using UnityEngine;
using System.IO;

public class TutorialGesture : SaveableObject 
{
	public GestureType type;
	
	protected bool _activated = false;
	
	void Update()
	{
		if(_transform.position.x > GameState.levelEnd)
		{
			return;
		}
		
		// Distance from the level start divided by 10 gives the trigger time: 35 units in fires at
		// time 3.5.
		float time = (_transform.position.x - GameState.levelStart);
		time /= 10;
		
		// When time drops back below the trigger time the gesture is re-armed, so a restart shows
		// it again.
		if(_activated && GameState.time < time)
		{
			_activated = false;
		}
		if(!_activated && GameState.time >= time)
		{
			_activated = true;
			if(UITutorialGestures.instance != null)
				UITutorialGestures.instance.ShowGesture(type);
		}
		
		
	}
	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		// The gesture type is stored as a single byte.
		writer.Write((byte)type);
	}
	
	public override void DeserializeData (ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData (reader, version, levelMatrix);
		type = (GestureType)reader.ReadByte();
	}
	
	public override void OnLevelStarted (int startIndex)
	{
		base.OnLevelStarted (startIndex);
		if(GameState.currentTower.tutorialComplete)
			Free();
	}
}
