/*
 * Static Vector3 helpers used one at a time: component-wise clamping, rounding and arithmetic,
 * projections onto lines and planes, 2D line intersection, a ray-sphere test, bounds of
 * transformed points and random vectors. No method keeps state.
 */
using UnityEngine;

public class VectorUtils
{
	public static Vector3 Clamp(Vector3 vec, Vector3 min, Vector3 max)
	{
		return Vector3.Max(min, Vector3.Min(vec, max));
	}
	
	public static Vector3 PointOnLine(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		// LineParam is dot(point-start, end-start)/|end-start|². It is not clamped, so the result
		// can lie beyond either end, and equal endpoints make the divisor zero.
		float LineParam = ((point.x - lineStart.x)*(lineEnd.x - lineStart.x) + (point.y - lineStart.y)*(lineEnd.y - lineStart.y) + (point.z - lineStart.z)*(lineEnd.z - lineStart.z))/Vector3.SqrMagnitude(lineEnd-lineStart);
		Vector3 lineIntersection;
        lineIntersection.x = lineStart.x + LineParam*(lineEnd.x - lineStart.x);
        lineIntersection.y = lineStart.y + LineParam*(lineEnd.y - lineStart.y);
        lineIntersection.z = lineStart.z + LineParam*(lineEnd.z - lineStart.z);
		return lineIntersection;
	}
	
	public static Vector3 LerpWrap( Vector3 start, Vector3 end, float percent ) 
	{
    	//start + (end - start) * amt
    	Vector3  result;
		
    	// percent is not clamped, so values outside 0..1 extrapolate past start or end.
    	result.x = (end.x - start.x) * percent + start.x;
    	result.y = (end.y - start.y) * percent + start.y;
    	result.z = (end.z - start.z) * percent + start.z;
    	return result;
	}
	
	public static Vector3 Lerp( Vector3 start, Vector3 end, float t ) 
	{
    	//start + (end - start) * amt
    	Vector3  result;
		
    	result.x = (end.x - start.x) * t + start.x;
    	result.y = (end.y - start.y) * t + start.y;
    	result.z = (end.z - start.z) * t + start.z;
    	return result;
	}

	public static float PlaneSqrDistance(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
	{
		return Vector3.SqrMagnitude(point - NearestPointOnPlane(planeNormal, planePoint, point));
	}
	
	public static Vector3 NearestPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
	{
	    Vector3 offset = point - planePoint;
	    // Dividing by the squared normal length lets planeNormal have any nonzero length: normal
	    // (0,2,0), a plane through the origin and point (1,3,0) give -6/4 = -1.5 and the result
	    // (1,0,0).
	    float distance = -Vector3.Dot(planeNormal, offset);
	    float normalSqrLength = Vector3.Dot(planeNormal, planeNormal);
	    distance = distance / normalSqrLength;
		return point + distance * planeNormal;
	}
	
	//find max of x,y,z
	public static float xyzMax(Vector3 v) { return Mathf.Max( v.x, Mathf.Max(v.y, v.z)); }
	
	public static Vector3 Round(Vector3 v, int places)
	{
		// With places 2, off is 100, so 1.2345 becomes 123.45, rounds to 123 and returns 1.23.
		float off = Mathf.Pow(10f, places);
		v.x = Mathf.Round(v.x * off) / off;
		v.y = Mathf.Round(v.y * off) / off;
		v.z = Mathf.Round(v.z * off) / off;
		return v;
	}
	
	public static void RoundToInt(Vector3 v, out int x, out int y, out int z)
	{
		x = Mathf.RoundToInt(v.x);
		y = Mathf.RoundToInt(v.y);
		z = Mathf.RoundToInt(v.z);
	}
	
	public static bool Approximately(Vector3 v1, Vector3 v2)
	{
		return Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y) && Mathf.Approximately(v1.z, v2.z);
	}
	
	public static Vector2 LineIntersection2D(Vector2 point1, Vector2 point2, Vector3 point3, Vector2 point4)
	{
		// Both pairs are treated as infinite lines, and only x and y of point3 are read. A zero
		// determinant means parallel or coincident lines, which are reported as (0,0) with a
		// warning.
		float det = ((point1.x - point2.x) * (point3.y - point4.y)) - ((point1.y - point2.y) * (point3.x - point4.x));
		if(det == 0)
		{
			Debug.LogWarning("Lines were parallel");
			return new Vector2(0, 0);
		}
		
		float det1 = (point1.x * point2.y) - (point1.y * point2.x);
		float det2 = (point3.x * point4.y) - (point3.y * point4.x);
		
		return new Vector2( ((det1 * (point3.x - point4.x)) - ((point1.x - point2.x) * det2)) / det, ((det1 * (point3.y - point4.y)) - ((point1.y - point2.y) * det2)) / det);
	}
	
	public static Vector4 Multiply(Vector4 v_1, Vector4 v_2)
	{
		return new Vector4(v_1.x * v_2.x,v_1.y * v_2.y, v_1.z * v_2.z, v_1.w * v_2.w);
	}
	
	public static bool CheckRaySphere(Ray r, float distance, Vector3 spherePosition, float sphereRadius)
	{
		Vector3 nDir = r.direction * distance;
		float A = nDir.x*nDir.x + nDir.y*nDir.y + nDir.z*nDir.z;
		float B = 2.0f*nDir.x*(r.origin.x-spherePosition.x) + 2.0f*nDir.y*(r.origin.y-spherePosition.y) + 2.0f*nDir.z*(r.origin.z-spherePosition.z);
		float C = spherePosition.x*spherePosition.x + spherePosition.y*spherePosition.y + spherePosition.z*spherePosition.z + 
		r.origin.x*r.origin.x + r.origin.y*r.origin.y + r.origin.z*r.origin.z + 
		(-2.0f) * (spherePosition.x*r.origin.x + spherePosition.y*r.origin.y + spherePosition.z*r.origin.z) - 
		sphereRadius*sphereRadius;
		
		// A, B and C form the quadratic for origin + t·direction·distance meeting the sphere,
		// where C equals |origin-center|² - r². A non-negative discriminant means the line touches
		// or crosses the sphere; no range of t is checked.
		float det = B*B - 4.0f*A*C;
			
		return det >= 0.0f;
	}
	
	public static Vector3 PerpXY(Vector3 v) {
        // Rotates a quarter turn in the XY plane, so (1,0,z) becomes (0,1,z) and z is unchanged.
        float x = v.x;
        v.x = -v.y;
        v.y = x;
		return v;
    }
	
	public static Vector3 Add(Vector3 v, float f)
	{
		v.x += f;
		v.y += f;
		v.z += f;
		return v;
	}
	
	//same val if outside, or closest of min or max if inside
	public static float Outside(float val, float min, float max) { 
		if (val < min || val > max)
			return val;
		// Inside the range the nearer bound wins, and a tie goes to max: min 0, max 10 and val 5
		// return 10.
		float minD = Mathf.Abs(val - min);
		float maxD = Mathf.Abs(val - max);
		if (minD < maxD)
			return min;
		return max;
	}
	
	//return point at distance or point on line between center
	public static Vector3 EnforceDistance(Vector3 point, Vector3 center, float distance)
	{
		if (Vector3.SqrMagnitude(point-center) > distance*distance)
			return point;
		
		Vector3 dir = (point-center).normalized;
		// A point at the center has no direction, so the unnormalized Vector3.one is used: center
		// at the origin and distance 2 give (2,2,2).
		if (dir == Vector3.zero) dir = Vector3.one;
		return center + dir * distance;
	}
	
	public static Bounds GetBounds(Vector3[] points, Matrix4x4 m)
	{
		// An empty array yields a unit box at the origin rather than infinite bounds.
		if (points.Length == 0)
			return new Bounds(Vector3.zero, Vector3.one);
		
		Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
		Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
		
		for (int i = 0; i < points.Length; i++)
		{
			// Each point is moved by m before min and max are tracked, so the box is axis-aligned
			// in the space m maps into.
			Vector3 p = m.MultiplyPoint(points[i]);
			if (p.x < min.x) min.x = p.x;
			if (p.y < min.y) min.y = p.y;
			if (p.z < min.z) min.z = p.z;
			
			if (p.x > max.x) max.x = p.x;
			if (p.y > max.y) max.y = p.y;
			if (p.z > max.z) max.z = p.z;
		}
		
		Vector3 size = max - min;
		Vector3 center = min + size*0.5f;
		
		return new Bounds(center, size);
	}

    public static Vector3 RandomInBounds(Bounds b)
    {
        return new Vector3(Random.Range(b.min.x, b.max.x), Random.Range(b.min.y, b.max.y), Random.Range(b.min.z, b.max.z));
    }

    public static Vector3 RandomBetweenRange(Vector3 min, Vector3 max)
    {
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
    }
	
}
