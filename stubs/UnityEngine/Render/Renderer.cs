// Stand-in for Unity 4.x's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Draws nothing; keeps its materials. `material`/`materials` give copies owned by this
	/// renderer, made on first use as in Unity, so the shared ones stay unchanged. A copy of the
	/// renderer (Instantiate) owns none of them and copies again.
	/// </summary>
	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material[] _sharedMaterials = new Material[0];

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
			set { SetFirst(value); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_sharedMaterials.Clone(); }
			set { _sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material material
		{
			get
			{
				// Like Unity, a renderer with no material gets a default one here.
				if (_sharedMaterials.Length == 0)
				{
					_sharedMaterials = new Material[] { new Material((Shader)null) };
				}
				OwnMaterials();
				return sharedMaterial;
			}
			set
			{
				SetFirst(value);
				Claim(value);
			}
		}

		public Material[] materials
		{
			get
			{
				OwnMaterials();
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				for (int i = 0; i < _sharedMaterials.Length; i++) Claim(_sharedMaterials[i]);
			}
		}

		/// <summary>The mesh's bounds (a unit box without a mesh) through the transform.</summary>
		public Bounds bounds
		{
			get
			{
				Mesh mesh = GetMesh();
				Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return Collider.TransformBounds(transform.localToWorldMatrix, local);
			}
		}

		internal virtual Mesh GetMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}

		private void SetFirst(Material value)
		{
			if (_sharedMaterials.Length == 0) _sharedMaterials = new Material[1];
			_sharedMaterials[0] = value;
		}

		/// <summary>Replaces each material this renderer does not own by its own copy.</summary>
		private void OwnMaterials()
		{
			for (int i = 0; i < _sharedMaterials.Length; i++)
			{
				Material shared = _sharedMaterials[i];
				if (shared == null || object.ReferenceEquals(shared._owner, this)) continue;
				Material copy = new Material(shared);
				copy.name = shared.name + " (Instance)";
				copy._owner = this;
				_sharedMaterials[i] = copy;
			}
		}

		/// <summary>A material given through `material(s)` that nobody owns becomes this renderer's.</summary>
		private void Claim(Material value)
		{
			if (value != null && (object)value._owner == null) value._owner = this;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		private Transform[] _bones = new Transform[0];
		private Mesh _sharedMesh;
		private bool _updateWhenOffscreen;

		public Transform[] bones
		{
			get { return _bones; }
			set { _bones = value; }
		}

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}

		public bool updateWhenOffscreen
		{
			get { return _updateWhenOffscreen; }
			set { _updateWhenOffscreen = value; }
		}

		internal override Mesh GetMesh()
		{
			return _sharedMesh;
		}
	}

	/// <summary>
	/// Holds the mesh. `mesh` gives a copy owned by this filter, made on first use as in Unity
	/// (a new mesh when there is none); a mesh given through `mesh` that nobody owns becomes the
	/// filter's.
	/// </summary>
	public class MeshFilter : Component
	{
		private Mesh _sharedMesh;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (_sharedMesh == null || !object.ReferenceEquals(_sharedMesh._owner, this))
				{
					_sharedMesh = _sharedMesh != null ? _sharedMesh.Copy() : new Mesh();
					_sharedMesh._owner = this;
				}
				return _sharedMesh;
			}
			set
			{
				_sharedMesh = value;
				if (value != null && (object)value._owner == null) value._owner = this;
			}
		}
	}
}
