/*
 * Keeps a line of revived penguins drawn from a recycler of ten. The lead penguin comes from the
 * front of the queue, or is revived fresh when the queue is empty, and the queue is then topped up
 * behind it. Customization entries are picked by counting back from the end of the list by
 * GameState.penguinCount, so SetPenguins must run before Restart or any queueing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PenguinQueue
{
	protected Character _penguin;
	protected LinkedList<Character> _waitingPenguins;
	protected List<PenguinCustomizationBase> _penguinInfo;
	
	public PenguinQueue(Character c)
	{
		_penguin = c;
		_waitingPenguins = new LinkedList<Character>();
		_penguin.CreateRecycler(10, false);
	}
	
	public void Restart()
	{
		_penguin.recycler.FreeAll();
		_waitingPenguins.Clear();
		
		Character p = _penguin.GetNext() as Character;
		// With five entries and five penguins left, this picks entry 0.
		int n = _penguinInfo.Count - GameState.penguinCount;
		p.Revive(_penguinInfo[n]);
		
		_waitingPenguins.AddFirst(p);
	}
	
	public void MarchPenguins(Vector3 position, Action<Character> callback)
	{
		Character c = QueuePenguins();
		
		Action cb = delegate()
		{
			if (callback != null) callback(c);
		};
		
		Vector3 offsetVector = new Vector3(-8f,0f,0f);
		
		if (_waitingPenguins.Count == 0)
		{
			c.Walk(position + offsetVector,position,7f,0f,cb);
			return;
		}
		
		c.Walk(position + offsetVector,position,7f,0f,null);
		
		LinkedListNode<Character> p = _waitingPenguins.First;
		int t = 1;
		while (p != null)
		{
			// Only the last walker gets the callback, so it fires once the whole line has arrived.
			Action action = p.Next == null ? cb : null;
			
			Vector3 end = position - new Vector3(t * 1.5f,0f,0f);
			
			p.Value.Walk(end + offsetVector,end,7f,t * 0.1f,action);
			p = p.Next;
			t++;
		}
	}
	
	public Character SetToStart(Vector3 position)
	{
		Character p = QueuePenguins();
		
		LinkedListNode<Character> q = _waitingPenguins.First;
		int t = 1;
		while (q != null)
		{
			q.Value.SetPosition(position - new Vector3(t * 1.5f,0f,0f));
			q.Value.RandomIdle();
			
			q = q.Next;
			t++;
		}
		
		return p;
	}
	
	public void Quit()
	{
		_penguin.DestroyRecycler();
	}
	
	public void SetPenguins(List<PenguinCustomizationBase> p)
	{
		_penguinInfo = p;
	}
	
	protected Character QueuePenguins()
	{
		LinkedListNode<Character> p = _waitingPenguins.First;
		
		Character c;
		if (p == null)
		{
			int n = _penguinInfo.Count - GameState.penguinCount;
			
			if (n >= _penguinInfo.Count)
			{
				Debug.LogWarning("Attempting to revive penguin with none available!");
				return null;
			}
			
			c = _penguin.GetNext() as Character;
			c.Revive(_penguinInfo[n]);
		}
		else
		{
			_waitingPenguins.Remove(p);
			c = p.Value;
		}
		
		// The queue holds one fewer than the penguins left, capped at five. With five entries and
		// three penguins left, the lead uses entry 2 and the waiters get entries 3 and 4.
		int i = GameState.penguinCount - 1;
		while (_waitingPenguins.Count < i && _waitingPenguins.Count < 5)
		{
			Character e = _penguin.GetNext() as Character;
			
			int n = _penguinInfo.Count - i + _waitingPenguins.Count;
			e.Revive(_penguinInfo[n]);
			
			_waitingPenguins.AddLast(e);
		}
		return c;
	}
}
