/*
 * A 2D point with float coordinates: distance2To returns the squared distance, for comparisons
 * without a square root, and distanceTo returns its root, e.g. (0,0) to (3,4) gives 25 and 5.
 */
using System;

namespace DelaunayTriangulator
{
	public class Vertex
	{
      public float x, y;

      protected Vertex()
      {
      }

      public Vertex(float x, float y)
      {
         this.x = x;
         this.y = y;
      }

      public float distance2To(Vertex other)
      {
         float dx = this.x - other.x;
         float dy = this.y - other.y;
         return dx * dx + dy * dy;
      }

      public float distanceTo(Vertex other)
      {
         return (float)Math.Sqrt(this.distance2To(other));
      }

      public override string ToString()
      {
         return string.Format("({0},{1})", x, y);
      }
	}
}
