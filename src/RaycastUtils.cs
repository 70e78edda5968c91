/*
 * Finds the nearest point where a ray crosses any triangle of a mesh by testing each triangle in
 * turn. Vertices are read as stored in the mesh, so the ray must be given in that same space.
 */
using UnityEngine;

public class RaycastUtils {

	public static bool RaycastMesh(Ray r, Mesh m, out Vector3 point)
	{
		point = Vector3.zero;
		
		Vector3[] verts = m.vertices;
		int[] tris = m.triangles;
		bool found = false;
		float t = float.PositiveInfinity;
		
		for (int i = 0, l = tris.Length/3; i < l; i++) 
		{
			int o = i*3;
			
			Vector3 a = verts[tris[o]];
			Vector3 b = verts[tris[o+1]];
			Vector3 c = verts[tris[o+2]];

			Plane p = new Plane(a, b, c);
			
			float d=0;
			// Plane.Raycast returns false when the ray is parallel to the plane or the plane lies
			// behind its origin.
			if (!p.Raycast(r, out d)) continue;
			
			Vector3 q = r.GetPoint(d);
			
			//////////////////////////////////////////////////////////////////////////
			/// check inside
			/// 
			/// 	p3
			/// c /  \
			///  / q  \
			/// /______\ 
			/// p1   b p2
			
			Vector3 n = Vector3.Cross(b-a, c-a);
			
			Vector3 tn = b-a;
			Vector3 pt = q-a;
			Vector3 c1 = Vector3.Cross(tn, pt);
			// The point is inside only if it lies on the inner side of all three edges; a point
			// exactly on an edge passes.
			if ( Vector3.Dot(n, c1) < 0) continue;
			
			tn = c-b;
			pt = q-b;
			c1 = Vector3.Cross(tn, pt);
			if ( Vector3.Dot(n, c1) < 0) continue;
			
			tn = a-c;
			pt = q-c;
			c1 = Vector3.Cross(tn, pt);
			if ( Vector3.Dot(n, c1) < 0) continue;
			
			// Only the smallest distance replaces the result, so overlapping triangles yield the
			// hit closest to the ray origin.
			if (d < t) {
				t = d;
				point = q;
			}
			
			found = true;
		}
		
		return found;
	}
		
	

}
