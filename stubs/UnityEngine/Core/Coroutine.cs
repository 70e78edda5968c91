// Stand-in for Unity 4.x's YieldInstruction, Coroutine and WaitForSeconds (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Waits in scaled time (Time.time).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine. What it yields decides when it goes on: null or any number one frame later,
	/// WaitForSeconds when that much scaled time has passed, a WWW once done, a Coroutine once that one is
	/// finished; a yielded IEnumerator runs nested to completion first.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal int _waitFrame;
		internal float _waitUntil;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_stack.Push(routine);
		}

		internal bool IsReady()
		{
			Coroutine other = _wait as Coroutine;
			if (other != null)
			{
				return other._done;
			}
			if (EngineHost._frameCount <= _waitFrame)
			{
				return false;
			}
			WaitForSeconds seconds = _wait as WaitForSeconds;
			if (seconds != null)
			{
				return Time.time >= _waitUntil;
			}
			WWW www = _wait as WWW;
			if (www != null)
			{
				www.WaitDone();
			}
			return true;
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Step()
		{
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					_done = true;
					EngineHost.Report(e);
					return;
				}
				if (_done)
				{
					return;
				}
				if (!more)
				{
					_stack.Pop();
					if (_stack.Count == 0)
					{
						_done = true;
					}
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					continue;
				}
				_wait = yielded;
				_waitFrame = EngineHost._frameCount;
				WaitForSeconds seconds = yielded as WaitForSeconds;
				if (seconds != null)
				{
					_waitUntil = Time.time + seconds._seconds;
				}
				return;
			}
		}
	}
}
