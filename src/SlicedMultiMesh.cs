/*
 * Applies nine-slice style stretching to several meshes at once. At Awake each listed filter is
 * sampled: its vertices are converted into this object's local space and compared with the shared
 * top, bottom, left and right thresholds. SetOffsets then moves each group by the given amounts.
 * The offsets are added to the mesh's own coordinates, so they match this object's units only when
 * a filter's transform has no rotation or scale relative to it.
 */
using UnityEngine;
using System.Collections.Generic;

//to be used with a set of partial meshes on the same game object with a set of mesh filters
public class SlicedMultiMesh : MonoBehaviour
{
    public MeshFilter[] filters;
    public float top;
    public float bottom;
    public float right;
    public float left;

    protected Transform _transform;

    protected SampledMesh[] _sampledMeshes;

    void Awake()
    {
        _transform = transform;

        // filters must be filled before Awake, since the samples are built only here.
        _sampledMeshes = new SampledMesh[filters.Length];

        for (int i = 0; i < _sampledMeshes.Length; i++)
        {
            // Arguments pass in top, bottom, left, right order, which matches the constructor's t,
            // b, l, r.
            _sampledMeshes[i] = new SampledMesh(top, bottom, left, right, filters[i], _transform);
        }
    }

    /// <summary>
    /// Offsets are applied as given, without the center clamping SlicedMesh uses, and always
    /// relative to the sampled vertices, so calls replace rather than accumulate.
    /// </summary>
    public void SetOffsets(float topOffset, float bottomOffset, float leftOffset, float rightOffset)
    {
        for (int i = 0; i < _sampledMeshes.Length; i++)
        {
            _sampledMeshes[i].SetVerts(topOffset, bottomOffset, leftOffset, rightOffset);
        }
    }

    /// <summary>
    /// Holds one mesh's vertex groups and original positions.
    /// </summary>
    protected class SampledMesh
    {
        protected Vector3[] _verts;
        protected Vector3[] _originalVerts;

        protected int[] _topIndices;
        protected int[] _bottomIndices;
        protected int[] _rightIndices;
        protected int[] _leftIndices;
	
        protected Mesh _mesh;
	
        public SampledMesh(float t, float b, float l, float r, MeshFilter f, Transform parent)
        {
            Transform trans = f.transform;
		
            _mesh = f.mesh;
            _verts = _mesh.vertices;
            _originalVerts = new Vector3[_verts.Length];
		
            List<int> topIndices = new List<int>(_verts.Length);
            List<int> bottomIndices = new List<int>(_verts.Length);
            List<int> rightIndices = new List<int>(_verts.Length);
            List<int> leftIndices = new List<int>(_verts.Length);
		
            for (int i = 0; i < _verts.Length; i++)
            {
                // Goes from mesh space to world space through the filter's transform, then into
                // the parent's space; for a filter on this same object that is the identity.
                Vector3 pos = parent.InverseTransformPoint(trans.TransformPoint(_verts[i]));
			
                if (pos.y > t)
                {
                    topIndices.Add(i);
                }
			
                if (pos.y < b)
                {
                    bottomIndices.Add(i);
                }
			
                if (pos.x < l)
                {
                    leftIndices.Add(i);
                }
			
                if (pos.x > r)
                {
                    rightIndices.Add(i);
                }

                // The original copies are stored in the mesh's own space, since SetVerts writes
                // those back into the mesh's own vertex array.
                _originalVerts[i] = _verts[i];
            }
		
            _topIndices = topIndices.ToArray();
            _bottomIndices = bottomIndices.ToArray();
            _leftIndices = leftIndices.ToArray();
            _rightIndices = rightIndices.ToArray();
        }
	
        public void SetVerts(float topOffset, float bottomOffset, float leftOffset, float rightOffset)
        {
            for (int i = 0; i < _topIndices.Length; i++)
            {
                int index = _topIndices[i];
                _verts[index].y = _originalVerts[index].y + topOffset;
            }
		
            for (int i = 0; i < _bottomIndices.Length; i++)
            {
                int index = _bottomIndices[i];
                _verts[index].y = _originalVerts[index].y + bottomOffset;
            }
		
            for (int i = 0; i < _leftIndices.Length; i++)
            {
                int index = _leftIndices[i];
                _verts[index].x = _originalVerts[index].x + leftOffset;
            }
		
            for (int i = 0; i < _rightIndices.Length; i++)
            {
                int index = _rightIndices[i];
                _verts[index].x = _originalVerts[index].x + rightOffset;
            }
            // Writing the array back is what updates the mesh; changes to _verts alone are not
            // seen by the mesh.
            _mesh.vertices = _verts;
        }
    }
}
