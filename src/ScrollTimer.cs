/*
 * Eases position from a start toward start plus distance along an exponential curve over
 * scrollTime, reporting the per-frame velocity; Update must be called each frame to advance it.
 */
using UnityEngine;

public class ScrollTimer {
	
	public float position {get; protected set;}
	public float velocity {get; protected set;}
	
	
	protected float _scrollTime;
	
	protected float _startTime;
	protected float _distance;
	protected float _target;
	
	public ScrollTimer(float scrollTime)
	{
		_scrollTime = scrollTime;
		// A negative start time means no scroll has begun, so finished is true and Update holds
		// position at _target.
		_startTime = -1;
	}
	
	public bool finished 
	{
	    get
	    {
	        return (Time.time - _startTime) >= _scrollTime || _startTime < 0;
	    }
	}
	
	public void Start(float start, float distance)
	{
		_startTime = Time.time;
		_distance = distance;
		_target = start + _distance;
	}
	
	public void Stop()
	{
		_target = position;
		_startTime = 0;
	}
	
	public void Update()
	{
		if (finished)
		{
			position = _target;
			velocity = 0;
			return;
		}
		
	 	float elapsed = Time.time - _startTime;
		// The time constant is a sixth of scrollTime: at elapsed 0, pos equals the start; at
		// elapsed scrollTime, only e^-6, about 0.25%, of the distance remains before finished
		// snaps to the target.
		float pos = _target - _distance * Mathf.Exp(-elapsed / (_scrollTime*.1666667f));
	
	
		// Start does not set position, so the first Update measures velocity from whatever
		// position held before.
		velocity = (pos - position) / Time.deltaTime;
		position = pos;
		
		if (float.IsNaN(position) || float.IsInfinity(position))
		{
			Debug.Log("POSITION IS NAN OR INFINITY");
			Debug.Log(_scrollTime);
			Debug.Log(elapsed);
			Debug.Log(_startTime);
			Debug.Log(Time.deltaTime);
			Debug.Log(pos);
			Debug.Log(_target);
			Debug.Log(_distance);
		}
	}
}
