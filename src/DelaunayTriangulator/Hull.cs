/*
 * Keeps a closed polygon of vertices copied from a point list, each remembering its index in that
 * list; the edge from the last vertex wraps back to the first. EdgeVisibleFrom takes the cross
 * product of an edge with a direction or a point offset and returns true only when that lies
 * strictly to the left of the edge. For example, edge (1,0) with offset (0,1) gives -1, so true;
 * collinear points give false.
 */
using System.Collections.Generic;

namespace DelaunayTriangulator
{
   internal class HullVertex : Vertex
   {
      public int pointsIndex;
      public int triadIndex;

      public HullVertex(List<Vertex> points, int pointIndex)
      {
         this.x = points[pointIndex].x;
         this.y = points[pointIndex].y;
         this.pointsIndex = pointIndex;
         this.triadIndex = 0;
      }
   }

	class Hull : List<HullVertex>
	{
      public Hull()
      {
      }

      int NextIndex(int index)
      {
         if (index == this.Count - 1)
            return 0;
         return index + 1;
      }

		public void VectorToNext(int index, out float dx, out float dy)
		{
			Vertex from = this[index];
			Vertex to = this[NextIndex(index)];
         dx = to.x - from.x;
         dy = to.y - from.y;
		}

      public bool EdgeVisibleFrom(int index, float dx, float dy)
      {
         float ex, ey;
         VectorToNext(index, out ex, out ey);

         float x = -dy * ex + dx * ey;
         return x < 0;
      }

      public bool EdgeVisibleFrom(int index, Vertex point)
      {
         float ex, ey;
         VectorToNext(index, out ex, out ey);

         float dx = point.x - this[index].x;
         float dy = point.y - this[index].y;

         float x = -dy * ex + dx * ey;
         return x < 0;
      }
	}
}
