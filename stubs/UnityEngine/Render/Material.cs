// Stand-in for Unity 4.x's Material and Shader (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A shader and its property values, kept by name; draws nothing. A colour never set reads
	/// as white, a float as 0.
	/// </summary>
	public class Material : Object
	{
		private const string MAIN_TEXTURE = "_MainTex";

		private Shader _shader;
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

		/// <summary>The Renderer whose `material` this is, if any.</summary>
		internal Renderer _owner;

		public Material(Shader shader)
		{
			_shader = shader;
		}

		/// <summary>A copy of source's shader, name and values.</summary>
		public Material(Material source)
		{
			name = source.name;
			_shader = source._shader;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		public Shader shader
		{
			get { return _shader; }
			set { _shader = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(MAIN_TEXTURE); }
			set { SetTexture(MAIN_TEXTURE, value); }
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 offset;
				return _offsets.TryGetValue(MAIN_TEXTURE, out offset) ? offset : Vector2.zero;
			}
			set { SetTextureOffset(MAIN_TEXTURE, value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			_colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color color;
			return _colors.TryGetValue(propertyName, out color) ? color : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			_floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return _floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			_vectors[propertyName] = vector;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			_textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return _textures.TryGetValue(propertyName, out texture) ? texture : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			_offsets[propertyName] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			_scales[propertyName] = scale;
		}

		/// <summary>Nothing is drawn; the pass is always ready.</summary>
		public bool SetPass(int pass)
		{
			return true;
		}
	}

	/// <summary>
	/// A shader known by name only. Global values are kept by name.
	/// </summary>
	public class Shader : Object
	{
		private static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		private static Dictionary<string, object> _globals = new Dictionary<string, object>();

		/// <summary>The one Shader object of that name, made on first use.</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!_shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				_shaders[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			_globals[propertyName] = value;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vec)
		{
			_globals[propertyName] = vec;
		}

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat)
		{
			_globals[propertyName] = mat;
		}

		public static void SetGlobalTexture(string propertyName, Texture tex)
		{
			_globals[propertyName] = tex;
		}

		/// <summary>Nothing to compile.</summary>
		public static void WarmupAllShaders()
		{
		}
	}
}
