using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton script for updating all in-game objects every frame
/// </summary>
public class LevelUpdater : MonoBehaviour
{
	public static LevelUpdater instance { get; protected set; }
	public static void Init()
	{
		if (instance != null)
			return;

		// Init does nothing once an instance exists, so only one updater is ever created.
		GameObject go = new GameObject("_CollectableAnimator");
		instance = go.AddComponent<LevelUpdater>();
	}

	protected LinkedList<LevelUpdateable> _objects;
	
	void Awake()
	{
		_objects = new LinkedList<LevelUpdateable>();
	}
	
	void OnDestory()
	{
		if (instance == this)
			instance = null;
	}
	
	void Update () 
	{
		// node.Next is read before LevelUpdate runs, so the current node may remove itself during its own
		// update without ending the loop early.
		LinkedListNode<LevelUpdateable> next;
		for (LinkedListNode<LevelUpdateable> node = _objects.First; node != null; node = next)
		{
			next = node.Next;
			node.Value.LevelUpdate();
		}
	}

	public void Add(LinkedListNode<LevelUpdateable> node)
	{
		_objects.AddFirst(node);
	}

	public void Remove(LinkedListNode<LevelUpdateable> node)
	{
		// Removing a node that is in no list is a no-op; LinkedList.Remove would throw there.
		if (node.List == null)
			return;

		_objects.Remove(node);
	}
}
