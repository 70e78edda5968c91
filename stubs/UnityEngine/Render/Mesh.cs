// Stand-in for Unity 4.x's Mesh and CombineInstance (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Vertex data kept for real. As in Unity, the array properties give and take copies, and
	/// setting the triangles recalculates the bounds.
	/// </summary>
	public class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private Color[] _colors = new Color[0];
		private Vector3[] _normals = new Vector3[0];
		private Vector4[] _tangents = new Vector4[0];
		private List<int[]> _subMeshes = new List<int[]>();
		private Bounds _bounds;

		/// <summary>The MeshFilter whose `mesh` this is, if any.</summary>
		internal MeshFilter _owner;

		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set { _vertices = CopyOf(value); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = CopyOf(value); }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = CopyOf(value); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])_normals.Clone(); }
			set { _normals = CopyOf(value); }
		}

		public Vector4[] tangents
		{
			get { return (Vector4[])_tangents.Clone(); }
			set { _tangents = CopyOf(value); }
		}

		/// <summary>All sub-meshes' triangles in order; setting makes one sub-mesh.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				for (int i = 0; i < _subMeshes.Count; i++) all.AddRange(_subMeshes[i]);
				return all.ToArray();
			}
			set
			{
				_subMeshes.Clear();
				_subMeshes.Add(CopyOf(value));
				RecalculateBounds();
			}
		}

		public int vertexCount
		{
			get { return _vertices.Length; }
		}

		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				_bounds = new Bounds();
				return;
			}
			Vector3 min = _vertices[0], max = _vertices[0];
			for (int i = 1; i < _vertices.Length; i++)
			{
				min = Vector3.Min(min, _vertices[i]);
				max = Vector3.Max(max, _vertices[i]);
			}
			_bounds.SetMinMax(min, max);
		}

		/// <summary>Nothing to optimise: draws nothing.</summary>
		public void Optimize()
		{
		}

		/// <summary>
		/// Replaces this mesh with the instances' meshes, each sub-mesh chosen by subMeshIndex,
		/// moved through its transform when useMatrices is set; one sub-mesh in all when
		/// mergeSubMeshes is set, else one per instance. A channel that only some meshes have gets
		/// zeros (white colours) for the others.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<Color> colors = new List<Color>();
			List<Vector3> normals = new List<Vector3>();
			List<Vector4> tangents = new List<Vector4>();
			bool hasUv = false, hasColors = false, hasNormals = false, hasTangents = false;
			List<int[]> subMeshes = new List<int[]>();
			List<int> merged = new List<int>();
			for (int i = 0; i < combine.Length; i++)
			{
				Mesh mesh = combine[i].mesh;
				if (mesh == null) continue;
				Matrix4x4 m = useMatrices ? combine[i].transform : Matrix4x4.identity;
				int offset = vertices.Count;
				int count = mesh._vertices.Length;
				hasUv |= mesh._uv.Length == count;
				hasColors |= mesh._colors.Length == count;
				hasNormals |= mesh._normals.Length == count;
				hasTangents |= mesh._tangents.Length == count;
				for (int v = 0; v < count; v++)
				{
					vertices.Add(m.MultiplyPoint3x4(mesh._vertices[v]));
					uv.Add(mesh._uv.Length == count ? mesh._uv[v] : Vector2.zero);
					colors.Add(mesh._colors.Length == count ? mesh._colors[v] : Color.white);
					normals.Add(mesh._normals.Length == count ? m.MultiplyVector(mesh._normals[v]).normalized : Vector3.zero);
					Vector4 t = mesh._tangents.Length == count ? mesh._tangents[v] : new Vector4(0f, 0f, 0f, 0f);
					Vector3 tangent = m.MultiplyVector(new Vector3(t.x, t.y, t.z)).normalized;
					tangents.Add(new Vector4(tangent.x, tangent.y, tangent.z, t.w));
				}
				int sub = combine[i].subMeshIndex;
				int[] source = sub >= 0 && sub < mesh._subMeshes.Count ? mesh._subMeshes[sub] : new int[0];
				int[] shifted = new int[source.Length];
				for (int k = 0; k < source.Length; k++) shifted[k] = source[k] + offset;
				if (mergeSubMeshes) merged.AddRange(shifted);
				else subMeshes.Add(shifted);
			}
			if (mergeSubMeshes) subMeshes.Add(merged.ToArray());
			_vertices = vertices.ToArray();
			_uv = hasUv ? uv.ToArray() : new Vector2[0];
			_colors = hasColors ? colors.ToArray() : new Color[0];
			_normals = hasNormals ? normals.ToArray() : new Vector3[0];
			_tangents = hasTangents ? tangents.ToArray() : new Vector4[0];
			_subMeshes = subMeshes;
			RecalculateBounds();
		}

		/// <summary>
		/// A copy of this mesh's data (MeshFilter.mesh makes one on first use). The arrays are
		/// never written in place, so the copy may share them.
		/// </summary>
		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name;
			copy._vertices = _vertices;
			copy._uv = _uv;
			copy._colors = _colors;
			copy._normals = _normals;
			copy._tangents = _tangents;
			copy._subMeshes = new List<int[]>(_subMeshes);
			copy._bounds = _bounds;
			return copy;
		}

		private static T[] CopyOf<T>(T[] array)
		{
			return array != null ? (T[])array.Clone() : new T[0];
		}
	}

	public struct CombineInstance
	{
		private Mesh _mesh;
		private int _subMeshIndex;
		private Matrix4x4 _transform;

		public Mesh mesh
		{
			get { return _mesh; }
			set { _mesh = value; }
		}

		public int subMeshIndex
		{
			get { return _subMeshIndex; }
			set { _subMeshIndex = value; }
		}

		public Matrix4x4 transform
		{
			get { return _transform; }
			set { _transform = value; }
		}
	}
}
