/*
 * Static math helpers with no shared state: a bit count, rotation extraction from a matrix,
 * unclamped interpolation of quaternions and matrices component by component, a matrix-vector
 * product with perspective divide, and mapping points to and from 0..1 coordinates inside a
 * Bounds. Only WorldToViewportPoint calls another helper here, MatrixMultiply.
 */
using UnityEngine;

public class GRUtils
{
    /// <summary>
    /// Counts set bits in parallel, first per 2-bit pair, then per nibble, then per byte; the
    /// multiply sums the four byte counts into the top byte. For 11 (binary 1011) the steps give 6,
    /// then 3, then 0x03030303 &gt;&gt; 24, which is 3.
    /// </summary>
    public static uint NumberOfSetBits(uint i)
    {
        i = i - ((i >> 1) & 0x55555555);
        i = (i & 0x33333333) + ((i >> 2) & 0x33333333);
        return (((i + (i >> 4)) & 0x0F0F0F0F) * 0x01010101) >> 24;
    }

    public static Quaternion QuaternionFromMatrix(Matrix4x4 m)
    {
        Quaternion q;

        q = new Quaternion();
	
        // Each magnitude comes from a signed sum of the diagonal; Max(0, ...) keeps rounding error
        // from passing a negative value to Sqrt. For the identity matrix, w is 1 and x, y, z are
        // 0.
        q.w =(float) ((Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] + m[1,1] + m[2,2] ) ) / 2) );  
        q.x = (float)((Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] - m[1,1] - m[2,2] ) ) / 2) ); 
        q.y = (float)((Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] + m[1,1] - m[2,2] ) ) / 2) ); 
        q.z = (float)((Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] - m[1,1] + m[2,2] ) ) / 2) ); 
        // w stays non-negative, and x, y, z take their signs from the off-diagonal differences;
        // Mathf.Sign of zero is 1, so a zero difference leaves the component unchanged.
        q.x *= Mathf.Sign( q.x * ( m[2,1] - m[1,2] ) );
        q.y *= Mathf.Sign( q.y * ( m[0,2] - m[2,0] ) );
        q.z *= Mathf.Sign( q.z * ( m[1,0] - m[0,1] ) );

        return q;
    }


    /// <summary>
    /// Interpolates in a straight line with no renormalizing and no clamping of t: halfway between
    /// (0,0,0,1) and (0,1,0,0) it returns (0,0.5,0,0.5), of length about 0.71.
    /// </summary>
    public static Quaternion QuaternionLerp(Quaternion start, Quaternion end, float t)
    {
        Quaternion q;

        q.x = (end.x - start.x) * t + start.x;
        q.y = (end.y - start.y) * t + start.y;
        q.z = (end.z - start.z) * t + start.z;
        q.w = (end.w - start.w) * t + start.w;

        return q;
    }


    public static Matrix4x4 MatrixLerp(Matrix4x4 start, Matrix4x4 end, float t)
    {
        // Left unassigned on purpose: all sixteen fields are set below, which satisfies C#
        // definite assignment for the struct.
        Matrix4x4 m;

        m.m00 = (end.m00 - start.m00) * t + start.m00;
        m.m01 = (end.m01 - start.m01) * t + start.m01;
        m.m02 = (end.m02 - start.m02) * t + start.m02;
        m.m03 = (end.m03 - start.m03) * t + start.m03;
        m.m10 = (end.m10 - start.m10) * t + start.m10;
        m.m11 = (end.m11 - start.m11) * t + start.m11;
        m.m12 = (end.m12 - start.m12) * t + start.m12;
        m.m13 = (end.m13 - start.m13) * t + start.m13;
        m.m20 = (end.m20 - start.m20) * t + start.m20;
        m.m21 = (end.m21 - start.m21) * t + start.m21;
        m.m22 = (end.m22 - start.m22) * t + start.m22;
        m.m23 = (end.m23 - start.m23) * t + start.m23;
        m.m30 = (end.m30 - start.m30) * t + start.m30;
        m.m31 = (end.m31 - start.m31) * t + start.m31;
        m.m32 = (end.m32 - start.m32) * t + start.m32;
        m.m33 = (end.m33 - start.m33) * t + start.m33;

        return m;
    }


    /// <summary>
    /// Treats v as a column vector, so each result component is one row of m dotted with v.
    /// </summary>
    public static Vector4 MatrixMultiply(Matrix4x4 m, Vector4 v)
    {
        Vector4 res;
	
        res.x = m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w;
        res.y = m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w;
        res.z = m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w;
        res.w = m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w;

        return res;
    }

    public static Vector3 WorldToViewportPoint(Matrix4x4 m, Vector3 p)
    {
        Vector4 v = MatrixMultiply(m, new Vector4(p.x, p.y, p.z, 1));
	
        Debug.Log(v);

	
        // Divides by the resulting w; a w of zero gives infinite or NaN components.
        return new Vector3(v.x/v.w, v.y/v.w, v.z/v.w);
    }

    public static Vector3 NormalizedBoundsCoordinates(Vector3 pos, Bounds b)
    {
        // Maps bounds min to 0 and max to 1 on each axis. For example, min (0,0,0), size (10,2,4)
        // and pos (5,1,1) give (0.5,0.5,0.25). TransformNormalizedBoundsCoordinates reverses this.
        return new Vector3((pos.x - b.min.x) / b.size.x,
		  (pos.y - b.min.y) / b.size.y,
		  (pos.z - b.min.z) / b.size.z);
    }

    public static Vector3 TransformNormalizedBoundsCoordinates(Vector3 pos, Bounds b)
    {
        return new Vector3(b.size.x * pos.x + b.min.x,
		  b.size.y * pos.y + b.min.y,
		  b.size.z * pos.z + b.min.z);
    }
}
