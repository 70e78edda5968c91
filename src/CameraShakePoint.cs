/*
 * A level object that, once armed, shakes the camera and plays a chosen sound when game time
 * reaches the time matching its x position. Its settings round-trip through the binary level
 * format, and OnDeserialized links its trigger by index.
 */
using UnityEngine;
using System.IO;

public class CameraShakePoint : LevelUpdateable, ITriggerable
{
	public Trigger trigger;
	public CameraShakeSound shakeSound;
	public float shakeAmount = CameraShake.defaultShakeAmount;

	[SerializeField]
	[HideInInspector]
	protected float _duration = 1f;
	public float duration {
		get {return _duration;}
		// Clamped to at least 0.1 here; DeserializeData writes the field directly.
		set {_duration = Mathf.Max (0.1f, value);}
	}

	protected int _triggerIndex;
	protected bool _triggered;
	protected bool _activated;

	public override byte versionNumber {
		get {
			// Reports at least version 4, the first whose data holds the sound byte.
			return (byte)Mathf.Max (base.versionNumber, 4);
		}
	}

	protected void Start () 
	{
	
	}
	
	public override void LevelUpdate () 
	{
		if (!_triggered)
			return;
		if (_transform.position.x > GameState.levelEnd)
			return;
		if (!_triggered)
			return;
		// Ten x units per time unit from the level start: an object 50 units in fires at time 5.
		float t = (_transform.position.x - GameState.levelStart)/10f;
		// Clearing the flag when time drops back below t lets the point fire again on a later
		// pass.
		if (_activated && GameState.time < t)
			_activated = false;
		if (!_activated && GameState.time >= t) {
			_activated = true;
			if(shakeAmount > 0)
				CameraShake.Shake(_duration, shakeAmount);

			switch(shakeSound)
			{
			case CameraShakeSound.IMPACT:
				SFXManager.PlaySound("impact", false, 0f, 0f, true);
				break;
			case CameraShakeSound.RUMBLE:
				SFXManager.PlaySound("rumble", false, 0f, 0f, true);
				break;
			case CameraShakeSound.TRAP:
				SFXManager.PlaySound("trap", false, 0f, 0f, true);
				break;
			}
		}
		
	}

	public void Trigger() {
		_triggered = true;
	}

	public void Reset() {
		_triggered = false;
	}
	
	public override void SerializeData (BinaryWriter writer)
	{
		base.SerializeData (writer);
		writer.Write ((byte)shakeSound);
		writer.Write (shakeAmount);
		// This write order must match the read order in DeserializeData.
		writer.Write (_duration);
		SerializeObjectIndex(trigger, writer);
	}
	
	public override void DeserializeData (ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData (reader, version, levelMatrix);
		// Data before version 3 holds an extra bool that is read and discarded.
		if (version < 3)
			reader.ReadBool ();
		if (version >= 4) {
			shakeSound = (CameraShakeSound)reader.ReadByte();
		} else
			shakeSound = CameraShakeSound.NONE;
		shakeAmount = reader.ReadSingle ();
		_duration = reader.ReadSingle ();
		_triggerIndex = SaveableObject.DeserializeObjectIndex (reader);
	}
	
	public override void OnDeserialized (GRList<SaveableObject> objects)
	{
		base.OnDeserialized (objects);
		// With a trigger the point waits for Trigger(); without one it is armed at once.
		if (_triggerIndex >= 0) {
			trigger = objects[_triggerIndex] as Trigger;
			trigger.AddObject(this);
			_triggered = false;
		}
		else {
			trigger = null;
			_triggered = true;
		}
	}
}
