/*
 * A damped spring that moves position toward target by one step per Update.
 */
using UnityEngine;

public class ScrollSpring {
	public float position;
	public float target;
	/// <summary>
	/// Distance moved on the last Update.
	/// </summary>
	public float delta {get; protected set;}
	/// <summary>
	/// Set by Start and Stop only; Update does not check it, so callers decide whether to call
	/// Update.
	/// </summary>
	public bool active {get; protected set;}
	
	protected float _velocity;
	protected float _size;
	
	public ScrollSpring(float size)
	{
		_size = size;
	}
	
	public void Start(float startVelocity)
	{
		_velocity = startVelocity;
		active = true;
	}
	
	public void Stop()
	{
		active = false;
	}
	
	public void Update()
	{
		float dis = target - position;
		// With target 10, position 0, size 1 and zero velocity, velocity becomes 2.857; at
		// deltaTime 0.02 the step is about 0.057.
		_velocity = dis * _size * .2857f + _velocity * .5f;
		
		// The step is capped at the remaining distance, so position never passes target.
		delta = dis > 0 ? Mathf.Min(_velocity * Time.deltaTime, dis) : Mathf.Max(_velocity * Time.deltaTime, dis);
		
		position += delta;
	}
}
