using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Represent an object whose function needs to be called every frame.
/// </summary>
public class LevelUpdateable : SaveableObject
{
	protected LinkedListNode<LevelUpdateable> _node;

	protected override void Awake()
	{
		base.Awake();

		// One node is created per object and reused, so a node is never in two lists at once.
		_node = new LinkedListNode<LevelUpdateable>(this);
	}

	public override void OnLevelStarted(int startIndex)
	{
		base.OnLevelStarted(startIndex);
		
		LevelUpdater.instance.Add(_node);
	}

	public override void OnLevelFinished()
	{
		base.OnLevelFinished();
		
		// Safe to call twice, because LevelUpdater.Remove ignores a node that is in no list.
		LevelUpdater.instance.Remove(_node);
	}

	public override void OnFree()
	{
		base.OnFree();
		
		LevelUpdater.instance.Remove(_node);
	}

	/// <summary>
	/// This function is called every frame by the LevelUpdater.
	/// Note: This function is only called when the object has been added to the LevelUpdater through _node (which is attached to this object)
	/// </summary>
	public virtual void LevelUpdate() { }
}
