/*
 * Builds and animates a ribbon mesh that follows this object's world position. Awake creates a
 * Trail of points spaced pointDistance apart and builds a fixed index and UV layout with four
 * vertices per trail point. Each LateUpdate lets the Trail take in the new position, then SetVerts
 * rewrites vertex positions and colors in place, so after Awake only those two arrays change. The
 * object needs a MeshFilter, which receives the mesh as its shared mesh.
 */
using UnityEngine;
public class MeshTrail : MonoBehaviour
{
    public int points = 30;
    public float pointDistance = 0.1f;
    public float minTrailWidth = 0.1F;
    public float maxTrailWidth = 1.0F;
    public bool vertexColorNormals;
    public Color startColor;
    public Color endColor;
    public float middleAlpha;
    public float edgeAlpha;
    public float colorOffset;
    public float fade;
    protected Trail _trail;
    protected Vector3[] _verts;
    protected Color[] _colors;
    protected Transform _transform;
    protected Mesh _mesh;
    /// <summary>
    /// Total trail length in world units; with the defaults this is 30 points × 0.1 = 3.
    /// </summary>
    public float distance
    {
        get
        {
            return this.points * this.pointDistance;
        }
    }
    private void Awake()
    {
        this._transform = base.transform;
        this._trail = new Trail(this.points, this.pointDistance);
        this._trail.ResetPoints(this._transform.position, Vector3.left, false);
        // Each trail point has four vertices across the ribbon: an outer edge, two inner vertices
        // at 30% of the half width, and the other outer edge. Each pair of neighbouring points
        // forms three quad strips of two triangles each, hence 18 indices per segment; 30 points
        // give 120 vertices and 29 × 18 = 522 indices.
        this._verts = new Vector3[this.points * 4];
        int[] triangles = new int[(this.points - 1) * 18];
        Vector2[] uv = new Vector2[this._verts.Length];
        this._colors = new Color[this._verts.Length];
        for (int i = 0; i < this.points - 1; i++)
        {
            int tri = i * 18;
            int next0 = (i + 1) * 4;
            int cur0 = i * 4;
            int next1 = next0 + 1;
            int cur1 = cur0 + 1;
            int next2 = next1 + 1;
            int cur2 = cur1 + 1;
            int next3 = next2 + 1;
            int cur3 = cur2 + 1;
            triangles[tri] = cur0;
            triangles[tri + 1] = next1;
            triangles[tri + 2] = cur1;
            triangles[tri + 3] = next1;
            triangles[tri + 4] = cur0;
            triangles[tri + 5] = next0;
            triangles[tri + 6] = cur1;
            triangles[tri + 7] = next2;
            triangles[tri + 8] = cur2;
            triangles[tri + 9] = next2;
            triangles[tri + 10] = cur1;
            triangles[tri + 11] = next1;
            triangles[tri + 12] = cur2;
            triangles[tri + 13] = next3;
            triangles[tri + 14] = cur3;
            triangles[tri + 15] = next3;
            triangles[tri + 16] = cur2;
            triangles[tri + 17] = next2;
        }
        // U runs from 0 at point 0 to 1 at the last point, and V steps 1, 2/3, 1/3, 0 across a
        // point's four vertices.
        float uStep = 1.0f / (this.points - 1);
        for (int j = 0; j < this.points; j++)
        {
            int vertIndex = j * 4;
            float u = j * uStep;
            uv[vertIndex] = new Vector2(u, 1.0f);
            uv[vertIndex + 1] = new Vector2(u, 0.6666f);
            uv[vertIndex + 2] = new Vector2(u, 0.3333f);
            uv[vertIndex + 3] = new Vector2(u, 0.0f);
        }
        this._mesh = new Mesh();
        // Vertices are assigned before triangles because Unity rejects triangle indices that point
        // past the current vertex count.
        this._mesh.vertices = this._verts;
        this._mesh.triangles = triangles;
        this._mesh.uv = uv;
        this._mesh.colors = this._colors;
        ((MeshFilter)base.GetComponent(typeof(MeshFilter))).sharedMesh = this._mesh;
        this.SetVerts();
    }
    private void LateUpdate()
    {
        // The loop repeats while UpdatePoints returns true, so the Trail can take as many steps as
        // it asks for before the mesh is rebuilt once.
        bool moreToUpdate = true;
        while (moreToUpdate)
        {
            moreToUpdate = this._trail.UpdatePoints(this._transform.position);
        }

        this.SetVerts();
    }
    public void ZeroPoints(Vector3 direction)
    {
        this._trail.ResetPoints(this._transform.position, direction, true);
    }
    protected void SetVerts()
    {
        // The same progress value moves each vertex row from its point toward the previous point,
        // and it is added to the row index for width and color.
        float progress = this._trail.TimeToNextPoint(this._transform.position);
        Vector3 direction = this._trail[0].direction;
        Vector3 offset = new Vector3(direction.y * this.minTrailWidth, direction.x * -this.minTrailWidth, 0.0f);
        float step = 1.0f / this._trail.length;
        for (int i = 0; i < this._trail.length; i++)
        {
            TrailPoint previous = this._trail[i - 1];
            TrailPoint current = this._trail[i];
            Vector3 position = Vector3.Lerp(current.point, previous.point, progress);
            // normalizedTime grows with the index: with 30 points, row 15 at progress 0 gives
            // 15/30 = 0.5, which puts the width halfway between minTrailWidth and maxTrailWidth
            // (0.55 with the defaults).
            float normalizedTime = (i + progress) * step;
            float width = Mathf.Lerp(this.minTrailWidth, this.maxTrailWidth, normalizedTime);
            // The offset is the previous point's direction turned a quarter turn in the XY plane,
            // (y, -x), and scaled by width; Z is dropped, so the ribbon stays flat in XY.
            offset = new Vector3(previous.direction.y * width, previous.direction.x * -width, 0.0f);
            int vertIndex = i * 4;
            // Trail points are in world space while the mesh is in this object's local space, so
            // every vertex goes through InverseTransformPoint.
            this._verts[vertIndex] = this._transform.InverseTransformPoint(position + offset);
            this._verts[vertIndex + 1] = this._transform.InverseTransformPoint(position + offset * 0.3f);
            this._verts[vertIndex + 2] = this._transform.InverseTransformPoint(position - offset * 0.3f);
            this._verts[vertIndex + 3] = this._transform.InverseTransformPoint(position - offset);
            if (this.vertexColorNormals)
            {
                // Normal mode packs the direction into RGB by mapping -1..1 to 0..1 (x = -1 gives
                // 0 and x = 1 gives 1), and the edges get a neutral 0.5 gray. Both alphas are
                // scaled by fade.
                Color middleColor = new Color(previous.direction.x * 0.5f + 0.5f, previous.direction.y * 0.5f + 0.5f, previous.direction.z * 0.5f + 0.5f, this.middleAlpha * this.fade);
                Color edgeColor = new Color(0.5f, 0.5f, 0.5f, this.edgeAlpha * this.fade);
                this._colors[vertIndex] = edgeColor;
                this._colors[vertIndex + 3] = edgeColor;
                this._colors[vertIndex + 1] = middleColor;
                this._colors[vertIndex + 2] = middleColor;
            }
            else
            {
                // Color.Lerp clamps its factor, so when colorOffset pushes the factor past 0 or 1,
                // the color holds at startColor or endColor.
                Color baseColor = Color.Lerp(this.startColor, this.endColor, normalizedTime + this.colorOffset);
                Color middleColor = new Color(baseColor.r, baseColor.g, baseColor.b, baseColor.a * this.middleAlpha * this.fade);
                Color edgeColor = new Color(baseColor.r, baseColor.g, baseColor.b, baseColor.a * this.edgeAlpha * this.fade);
                this._colors[vertIndex] = edgeColor;
                this._colors[vertIndex + 3] = edgeColor;
                this._colors[vertIndex + 1] = middleColor;
                this._colors[vertIndex + 2] = middleColor;
            }
        }

        this._mesh.vertices = this._verts;
        this._mesh.colors = this._colors;
    }
}
