/*
 * Records a path as a ring buffer of points spaced a fixed distance apart. UpdatePoints adds at
 * most one point per call, the indexer reads them from newest (0) to oldest, and TimeToNextPoint
 * gives how far the position has moved toward the next point, for smooth interpolation.
 */
using UnityEngine;

/// <summary>
/// A trail sample: its position and the unit direction of travel.
/// </summary>
public struct TrailPoint {
	public Vector3 point;
	public Vector3 direction;
	
	public TrailPoint(Vector3 p, Vector3 d)
	{
		point = p;
		direction = d;
	}
}

public class Trail {
	protected TrailPoint[] _points;
	/// <summary>
	/// Slot of the newest point; it moves backward as points are added, so older points follow it.
	/// </summary>
	protected int _index;
	protected float _distance;
	
	protected Vector3 _lastPosition;
	
	public Trail(int buffer, float pointdistance)
	{
		_points = new TrailPoint[buffer];
		_distance = pointdistance;
	}
	
	public TrailPoint this[int i]
	{
		get
		{
			// Out-of-range indices are clamped to the oldest or newest point, never rejected.
			if (i >= _points.Length){
				i = _points.Length - 1;
			}
			
			if (i < 0){
				i=0;
			}
				
			// One wrap is enough after clamping: with 5 points, _index 3 and i 4, ind is 7, which
			// wraps to 2.
			int ind = _index + i;
			
			if (ind >= _points.Length){
				ind -= _points.Length;
			}
						
			return _points[ind];
		}
	}
	
	public TrailPoint lastPoint
	{
		get
		{
			return this[_points.Length-1];
		}
	}
	
	public int length
	{
		get
		{
			return _points.Length;
		}
	}
	
	public void ResetPoints(Vector3 position, Vector3 direction, bool zero = false)
	{
		float dist = zero ? 0 : _distance;
		for (int i = 0; i < _points.Length; i++)
		{
			// Point i lies i spacings along direction from position, with stored direction
			// -direction; with zero set, every point sits on position.
			_points[i] =  new TrailPoint(position + direction * dist * i, -direction);
		}
		
		_index = 0;
		_lastPosition = position;
	}
	
	public bool UpdatePoints(Vector3 position)
	{
		if (Vector3.SqrMagnitude( position - _lastPosition ) < _distance * _distance)
		{
			return false;
		}

		// The new point is placed exactly one spacing from the previous one, not at position. With
		// spacing 1, a move from (0,0,0) to (3,0,0) adds (1,0,0), and two more calls are needed to
		// catch up.
		Vector3 dir = (position - _lastPosition).normalized;
		position = _lastPosition + dir * _distance;
		
		_index --;
		
		if (_index < 0)
		{
			_index = _points.Length-1;
		}
		
		_points[_index] =  new TrailPoint(position, dir);
		_lastPosition = position;
		
		return true;
	}
	
	public float TimeToNextPoint(Vector3 position)
	{
		// Distance moved since the last point, in spacings; 0.5 is halfway, and values can exceed
		// 1 until UpdatePoints catches up.
		return Vector3.Distance(position, _lastPosition) / _distance;
	}
	
	/// <summary>
	/// Gizmos calls draw only inside Unity's gizmo callbacks. The gizmo colour is left green
	/// afterward.
	/// </summary>
	public void DrawPoints(Vector3 position)
	{
		for (int i = 0; i < _points.Length; i++)
		{
			Gizmos.DrawSphere(_points[i].point, .1f);
		}
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(lastPoint.point, .2f);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(Vector3.Lerp (this[2].point, this[1].point, TimeToNextPoint(position)), .1f);
	}
}
