/*
 * Fires its list of triggerable objects when something enters its collider, and resets them when
 * the player's time runs backward. LateUpdate compares GameState.time, shifted by levelLength + 4
 * once a later level has started, with last frame's value. A drop means play restarted, so Reset
 * re-arms the trigger unless it is singleUse and resets every target.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(Collider))]
public class Trigger : SaveableObject 
{
	public bool singleUse = false;
	
	protected GRList<ITriggerable> _triggeredObjects;
	protected bool _triggered;
	
	protected float _lastPlayerTime;
	protected float _levelStart;
	
	public override byte versionNumber{ get{ return (byte)Mathf.Max(base.versionNumber, 3); } }
	
	protected override void Awake()
	{
		base.Awake();
		_triggeredObjects = new GRList<ITriggerable>(5);
	}
	
	protected virtual void LateUpdate()
	{
		float playerTime = GameState.time;
		// Once play has moved on to a level further right, time is offset so that it keeps rising
		// instead of looking like a restart.
		if(GameState.levelStart > _levelStart)
		{
			playerTime += GameState.levelLength + 4;
		}
		if(_lastPlayerTime > playerTime)
		{
			Reset();
		}
		_lastPlayerTime = playerTime;
	}
	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		writer.Write(singleUse);
	}
	
	public override void DeserializeData (ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData (reader, version, levelMatrix);
		if(version > 2)
		{
			singleUse = reader.ReadBool();
		}
		_triggeredObjects.Clear();
		_triggered = false;
		
		_lastPlayerTime = 0;
		// Records, in world x, where this trigger's level begins, one unit inside the level's left
		// edge.
		_levelStart = levelMatrix.MultiplyPoint(new Vector3(-GameState.levelWidth * 0.5f + 1, 0, 0)).x;
	}
	
	public virtual void AddObject(SaveableObject s)
	{
		_triggeredObjects.Add(s as ITriggerable);
	}
	
	protected virtual void Reset()
	{
		if(!singleUse) _triggered = false;
		for(int i = 0; i < _triggeredObjects.count; ++i) _triggeredObjects[i].Reset();
	}
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		// This guard makes the trigger fire only once until Reset clears _triggered.
		if(_triggered) return;
		_triggered = true;
		for(int i = 0; i < _triggeredObjects.count; ++i) _triggeredObjects[i].Trigger();
	}
}
