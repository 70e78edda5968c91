/*
 * PathLayout holds an editable list of local-space points, at least three after any RemovePoint
 * call, and draws them as a curve with gizmos. PathUtils evaluates a cubic Hermite curve through
 * such points, with tangents scaled by each point's time. A Vector3[] path spaces points evenly in
 * the curve parameter. A Vector4[] path reads each point's time from w, which ComputePointTimes
 * must fill first. The utilities also draw paths and resample one into points evenly spaced along
 * its length.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathLayout : MonoBehaviour
{
	public GameObject fillObject;
	public int fillCount;

	/// <summary>
	/// Serialized but hidden from the inspector; the three defaults lie on the local x axis, one
	/// unit apart.
	/// </summary>
	[HideInInspector][SerializeField]
	protected Vector3[] _points = new Vector3[] {
		new Vector3( -1, 0, 0 ),
		new Vector3( 0, 0, 0 ),
		new Vector3( 1, 0, 0 )
	};
	public Vector3[] points
	{
		get	{ return _points; }
	}
	public Vector3 this[int i]
	{
		get { return _points[i]; }
		set { _points[i] = value; }
	}
	public int pointCount
	{
		get { return _points.Length; }
	}
	
	public void AddPoint()
	{
		List<Vector3> tempList = new List<Vector3>(_points);
		// The new point is one unit along x from the current last point.
		Vector3 newPoint = _points[_points.Length-1] + new Vector3(1, 0, 0);
		tempList.Add(newPoint);
		_points = tempList.ToArray();
	}
	public void RemovePoint()
	{
		// Refuses to go below three points.
		if (_points.Length <= 3)
		{
			return;
		}

		List<Vector3> tempList = new List<Vector3>(_points);
		tempList.RemoveAt(_points.Length-1);
		_points = tempList.ToArray();
	}

	void OnDrawGizmos()
	{
		// Applying the object's matrix makes the points and curve draw in local space.
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.color = Color.blue;
		for (int p = 0; p < _points.Length; p++)
		{
			Gizmos.DrawSphere(_points[p], 0.5f);
		}
		
		PathUtils.DrawPath(_points);
	}
}

public class PathUtils
{
	/// <summary>
	/// Fills each point's w with a time from 0 to 1 for the chosen orientation; any other
	/// orientation value leaves w unchanged.
	/// </summary>
	public static void ComputePointTimes(Vector4[] points, PathOrientation orientation)
	{
		switch (orientation)
		{
		case PathOrientation.DISTANCE:
			ComputePointTimesDistance(points);
			break;
		case PathOrientation.X:
			ComputePointTimesX(points);
			break;
		case PathOrientation.Y:
			ComputePointTimesY(points);
			break;
		}
	}
	
	/// <summary>
	/// Time grows with the accumulated absolute x change and is then divided by the total; x values
	/// 0, 2, 3 give times 0, 2/3 and 1.
	/// </summary>
	protected static void ComputePointTimesX(Vector4[] points)
	{
		points[0].w = 0;
		for(int i = 1; i < points.Length; i++)
		{
			points[i].w = points[i-1].w + Mathf.Abs(points[i-1].x - points[i].x);
		}
		for(int i = 0; i < points.Length; i++)
		{
			points[i].w /= points[points.Length-1].w;
		}
	}

	protected static void ComputePointTimesY(Vector4[] points)
	{
		points[0].w = 0;
		for(int i = 1; i < points.Length; i++)
		{
			points[i].w = points[i-1].w + Mathf.Abs(points[i-1].y - points[i].y);
		}
		for(int i = 0; i < points.Length; i++)
		{
			points[i].w /= points[points.Length-1].w;
		}
	}
	
	protected static void ComputePointTimesDistance(Vector4[] points)
	{
		// Starts from evenly spaced times, then runs three passes. Each pass walks the curve in
		// steps of 0.005 using the previous pass's times and records the distance reached at each
		// point's old time. Those distances, divided by the total, become the new times.
		float[] distances = new float[points.Length];
		int accuracy = 3;
		
		// initialize point times linearly
		for(int i = 0; i < points.Length; i++)
		{
			points[i].w = (float)i / (float)(points.Length - 1);
		}

		// using linear times, re-calculate new times until they converge.
		for(int p = 0; p < accuracy; p++)
		{
			float time = 0;
			float distance = 0;
			float step = 0.005f;

			// The points array is passed back into PointOnPath, so times changed in one pass
			// affect the sampling in the next.
			Vector3 prevPoint = points[0];
			for(int i = 0; i < points.Length; i++)
			{
				float target = (float)((float)i / (float)(points.Length - 1));
				while(time < target)
				{
					Vector3 cur = PointOnPath(points, time);
					distance += Vector3.Distance(prevPoint, cur);
					prevPoint = cur;
					time += step;
				}

				distances[i] = distance;
			}
			float totalDistance = distances[points.Length-1];
			for(int i = 0; i < points.Length; i++)
			{
				points[i].w = distances[i] / totalDistance;
			}
		}
	}
	
	public static Vector3 PointOnPath(Vector3[] points, float t)
	{
		if (points.Length < 2)
		{
			Debug.LogWarning("Points not long enough");
			return Vector3.zero;
		}

		// Maps t evenly across intervals: with 4 points and t of 0.5, there are 3 intervals,
		// pIndex is 1 and segT is 0.5. The Min keeps t of 1 in the last interval, giving pIndex 2
		// and segT 1.
		int intervalCount = (points.Length - 1);
		int pIndex = Mathf.Min(Mathf.FloorToInt(t * intervalCount), intervalCount - 1);
		if (pIndex >= points.Length -1)
		{
			Debug.LogWarning("Point index out of range");
			return Vector3.zero;
		}

		// A path whose first and last points are equal is treated as closed, and the missing
		// neighbour wraps around. An open path mirrors the end point across its neighbour instead.
		bool closed = points[0] == points[points.Length-1];
		
		Vector4 p0 = points[pIndex];
		Vector4 p1 = points[pIndex+1];
		Vector4 p_1 = pIndex != 0 ? points[pIndex-1] : closed ? points[points.Length-2] : points[0] + (points[0]-points[1]);
		Vector4 p2 = pIndex < (points.Length - 2) ? points[pIndex+2] : closed ? points[0] : points[points.Length-1] + (points[points.Length-1]-points[points.Length-2]);
		
		// Evenly spaced knot times go into w so InterpPoint builds tangents the same way as for a
		// timed path.
		p_1.w = ((float)(pIndex-1)) / ((float)(intervalCount));
		p0.w = ((float)pIndex) / ((float)(intervalCount));
		p1.w = ((float)(pIndex+1)) / ((float)(intervalCount));
		p2.w = ((float)(pIndex+2)) / ((float)(intervalCount));
		
		float segT = (t*intervalCount) - pIndex;
		return InterpPoint(p_1, p0, p1, p2, segT);
	}
	
	public static Vector3 PointOnPath(Vector4[] points, float t)
	{
		int pointIndex = 0;
		// Picks the interval just before the first point whose time is at least t.
		for (int i = 1; i < points.Length; i++)
		{
			if (t <= points[i].w)
			{
				pointIndex = i-1;
				break;
			}
		}
		
		return PointOnPath(points, pointIndex, t);
	}
	
	public static Vector3 PointOnPath(Vector4[] points, int pointIndex, float t)
	{
		// requires the point times to have been computed
		if (points.Length < 2)
		{
			Debug.LogWarning("Points not long enough");
			return Vector3.zero;
		}
		if (pointIndex >= points.Length - 1)
		{
			Debug.LogWarning("Point index out of range");
			return Vector3.zero;
		}
		
		bool closed = points[0] == points[points.Length-1];
		
		Vector4 p0 = points[pointIndex];
		Vector4 p1 = points[pointIndex+1];
		Vector4 p_1 = pointIndex != 0 ? points[pointIndex-1] : closed ? points[points.Length-2] : points[0] + (points[0]-points[1]);
		Vector4 p2 = pointIndex < (points.Length - 2) ? points[pointIndex+2] : closed ? points[0] : points[points.Length-1] + (points[points.Length-1]-points[points.Length-2]);
		
		// Rescales t into 0 to 1 within the interval, using the two endpoint times.
		float segT = (t - points[pointIndex].w) / (points[pointIndex+1].w - points[pointIndex].w);
		return InterpPoint(p_1, p0, p1, p2, segT);
	}
	
	public static void DrawPath(Vector3[] points)
	{
		Vector3 pp = points[0];
		Vector3 cp = points[0];
		// Draws 20 line segments per point, starting at the first point.
		int steps = points.Length * 20;
		for (int i = 0; i < steps; i++)
		{
			pp = cp;
			cp = PointOnPath(points, (i+1f)/steps);
			Gizmos.DrawLine(pp, cp);
		}
	}
	
	public static void DrawPath(Vector4[] points)
	{
		Vector3 pp = points[0];
		Vector3 cp = points[0];
		int steps = points.Length * 20;
		for (int i = 0; i < steps; i++)
		{
			pp = cp;
			cp = PointOnPath(points, (i+1f)/steps);
			Gizmos.DrawLine(pp, cp);
		}
	}

	public static void DrawPathDots(Vector4[] points)
	{
		int steps = points.Length * 20;
		for (int i = 0; i < steps; i++)
		{
			Gizmos.DrawSphere(PointOnPath(points, (i+1f)/steps), 0.1f);
		}
	}

	public static void DrawPathDots(Vector3[] points)
	{
		int steps = points.Length * 20;
		for (int i = 0; i < steps; i++)
		{
			Gizmos.DrawSphere(PointOnPath(points, (i+1f)/steps), 0.1f);
		}
	}

	/// <summary>
	/// Measures the curve length in steps of 0.005, then walks it again with a finer step of 0.01
	/// divided by pointCount. Each output point is placed once the walked distance reaches the
	/// interval, and the count is reset to zero there. For example, a length of 8 with 5 points
	/// gives an interval of 2. The last output point is then set to the path's end point.
	/// </summary>
	public static Vector3[] CreateSmoothedPath(Vector3[] points, int pointCount)
	{
		Vector3[] returnPoints = new Vector3[pointCount];

		Vector3 prevPoint = points[0];
		float step = 0.005f;
		float totalLength = 0;
		float t = 0;
		while(t < 1f)
		{
			t = Mathf.Min(step + t, 1f);
			Vector3 cur = PointOnPath(points, t);
			totalLength += Vector3.Distance(cur, prevPoint);
			prevPoint = cur;
		}
		float pointInterval = totalLength / (returnPoints.Length - 1);

		float length = 0;
		step = 0.01f / returnPoints.Length;
		t = 0;

		returnPoints[0] = points[0];
		prevPoint = points[0];
		for(int i = 1; i < returnPoints.Length; i++)
		{
			while(length < pointInterval && t < 1f)
			{
				t = Mathf.Min(step + t, 1f);
				Vector3 cur = PointOnPath(points, t);
				length += Vector3.Distance(prevPoint, cur);
				prevPoint = cur;
			}

			returnPoints[i] = prevPoint;
			length = 0;
		}

		returnPoints[returnPoints.Length-1] = points[points.Length-1];
		
		return returnPoints;
	}

	/// <summary>
	/// Uses the cubic Hermite basis. Each tangent is the neighbour difference scaled by the ratio
	/// of time gaps; with even times the factor is 1 and the tangent is half the neighbour
	/// difference, as in Catmull-Rom. The final cast to Vector3 drops the w component.
	/// </summary>
	protected static Vector3 InterpPoint(Vector4 p0, Vector4 p1, Vector4 p2, Vector4 p3, float t)
	{
		float t2 = t * t;
		float t3 = t * t * t;
		
		float h1 = 2*t3 - 3*t2 + 1;
		float h2 = -2*t3 + 3*t2;
		float h3 = t3 - 2*t2 + t;
		float h4 = t3 - t2;
		
		float p2p1w = p2.w-p1.w;
		float p1p0w = p1.w-p0.w;
		float p3p2w = p3.w-p2.w;
		float tm1 = 2*(p2p1w/(p1p0w+p2p1w));
		float tm2 = 2*(p2p1w/(p3p2w+p2p1w));
		
		Vector4 m0 = tm1 * 0.5f * (p2-p0);
		Vector4 m1 = tm2 * 0.5f * (p3-p1);
		
		return (Vector3)((m0 * h3) + (p1 * h1) + (p2 * h2) + (m1 * h4));
	}
}
