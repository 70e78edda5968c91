/*
 * Keeps a fixed-size ring of trail points spaced a set distance apart behind a moving position.
 * ResetPoints seeds the ring, and UpdatePoints is called with each new position. It writes a point
 * only after the mover has covered the spacing, and the indexer reads points from newest to oldest
 * relative to _index.
 */
using UnityEngine;

public class VectorTrail
{
	protected Vector3[] _points;
	protected int _index;
	protected float _distance;
	protected Vector3 _lastPosition;
	
	public VectorTrail(int buffer, float pointdistance)
	{
		_points = new Vector3[buffer];
		_distance = pointdistance;
	}
	
	/// <summary>
	/// Index 0 is the newest point and higher indices are older. Out-of-range i is clamped, then
	/// offset by _index with wraparound: length 4, _index 3 and i 2 give slot 1.
	/// </summary>
	public Vector3 this[int i]
	{
		get
		{
			if (i >= _points.Length)
				i = _points.Length-1;
			if (i < 0)
				i = 0;
			int index = _index + i;
			if (index >= _points.Length)
				index -= _points.Length;
			return _points[index];
		}
	}
	
	public Vector3 lastPoint
	{
		get { return this[_points.Length-1]; }
	}
	
	public void ResetPoints(Vector3 position, Vector3 direction)
	{
		for (int i = 0; i < _points.Length; i++)
		{
			_points[i] = position + direction * _distance;
		}
		_index = 0;
		_lastPosition = position;
	}
	
	public bool UpdatePoints(Vector3 position)
	{
		if (Vector3.SqrMagnitude(position - _lastPosition) < (_distance*_distance))
			return false;
		
		// The new point sits exactly one spacing from the last point, toward position: spacing 1,
		// last (0,0,0) and position (3,0,0) store (1,0,0).
		position = _lastPosition + (position - _lastPosition).normalized * _distance;
		
		_index --;
		if (_index < 0)
			_index = _points.Length-1;
		
		_points[_index] = position;
		
		_lastPosition = position;
		
		return true;
	}
	
	public float TimeToNextPoint(Vector3 position)
	{
		return Vector3.Distance(position, _lastPosition) / _distance;
	}
	
	public void DrawPoints(Vector3 position)
	{
		for (int i = 0; i < _points.Length; i++)
			Gizmos.DrawSphere(_points[i], 0.1f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(lastPoint, 0.2f);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(Vector3.Lerp(this[2], this[1], TimeToNextPoint(position)), 0.1f);
		
	}
	
}
