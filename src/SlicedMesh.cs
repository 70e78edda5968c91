/*
 * Stretches a mesh like a nine-slice frame. At Awake it sorts the vertices, in local space, into
 * groups beyond the top, bottom, left and right thresholds. FitToBounds then shifts each group by
 * how far the target bounds extend past frameBounds, so vertices between the thresholds never
 * move. Offsets always apply to the copy taken at Awake, so repeated fits do not add up, and
 * thresholds changed after Awake do not re-sort vertices.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlicedMesh : MonoBehaviour
{
    public float top;
    public float bottom;
    public float right;
    public float left;
    public Vector3 offset;
    public Bounds frameBounds;

    protected Mesh _mesh;
    protected Transform _transform;
    
    protected float _offset;

    protected Vector3[] _verts;
    protected Vector3[] _originalVerts;

    protected int[] _topIndices;
    protected int[] _bottomIndices;
    protected int[] _rightIndices;
    protected int[] _leftIndices;

    void Awake()
    {
        // MeshFilter.mesh gives this object its own mesh instance, so reshaping it does not alter
        // the shared asset.
        _mesh = GetComponent<MeshFilter>().mesh;
        _transform = transform;

        SampleMesh();
    }

    public void FitToBounds(Bounds b, bool transformBounds = true)
    {
        // World bounds are used to center the object (plus offset) and are then converted into
        // local space for comparison with frameBounds.
        if (transformBounds)
        {
            _transform.position = b.center + offset;
        
            Vector3 max = _transform.InverseTransformPoint(b.max);
            Vector3 min = _transform.InverseTransformPoint(b.min);
            b.SetMinMax(min, max);
        }
	
        // The clamps stop each edge group from crossing the center. With frameBounds max y 1 and
        // top 0.5, a target max y of 3 shifts the top vertices by +2, but a target max y of -1
        // shifts them only by -0.5, so they stay above y 0.
        float topAdjustment = Mathf.Max(b.max.y - frameBounds.max.y, -top);
        float bottomAdjustment = Mathf.Min(b.min.y - frameBounds.min.y, -bottom);
        float leftAdjustment = Mathf.Min(b.min.x - frameBounds.min.x, -left);
        float rightAdjustment = Mathf.Max(b.max.x - frameBounds.max.x, -right);

	
        // A corner vertex can sit in both a vertical and a horizontal group and then moves on both
        // axes.
        for (int i = 0; i < _topIndices.Length; i++)
        {
            int index = _topIndices[i];
            _verts[index].y = _originalVerts[index].y + topAdjustment;
        }
	
        for (int i = 0; i < _bottomIndices.Length; i++)
        {
            int index = _bottomIndices[i];
            _verts[index].y = _originalVerts[index].y + bottomAdjustment;
        }
	
        for (int i = 0; i < _leftIndices.Length; i++)
        {
            int index = _leftIndices[i];
            _verts[index].x = _originalVerts[index].x + leftAdjustment;
        }
	
        for (int i = 0; i < _rightIndices.Length; i++)
        {
            int index = _rightIndices[i];
            _verts[index].x = _originalVerts[index].x + rightAdjustment;
        }
	
        _mesh.vertices = _verts;
        // Updates the mesh bounds to the new shape, which the renderer uses for culling.
        _mesh.RecalculateBounds();
    }

    protected void SampleMesh()
    {
        _verts = _mesh.vertices;
        _originalVerts = new Vector3[_verts.Length];
	
        List<int> topIndices = new List<int>(_verts.Length);
        List<int> bottomIndices = new List<int>(_verts.Length);
        List<int> rightIndices = new List<int>(_verts.Length);
        List<int> leftIndices = new List<int>(_verts.Length);
	
        for (int i = 0; i < _verts.Length; i++)
        {
            if (_verts[i].y > top)
            {
                topIndices.Add(i);
            }
		
            if (_verts[i].y < bottom)
            {
                bottomIndices.Add(i);
            }
		
            if (_verts[i].x < left)
            {
                leftIndices.Add(i);
            }
		
            if (_verts[i].x > right)
            {
                rightIndices.Add(i);
            }

            _originalVerts[i] = _verts[i];
        }
	
        _topIndices = topIndices.ToArray();
        _bottomIndices = bottomIndices.ToArray();
        _leftIndices = leftIndices.ToArray();
        _rightIndices = rightIndices.ToArray();
    }
}
