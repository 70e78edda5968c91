// Stand-in for Unity 4.x's GL, Graphics and Gizmos (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Immediate-mode drawing: nothing is drawn.
	/// </summary>
	public static class GL
	{
		public const int TRIANGLES = 4;

		public static void PushMatrix()
		{
		}

		public static void PopMatrix()
		{
		}

		public static void LoadOrtho()
		{
		}

		/// <summary>
		/// Records nothing, so vertices given between Begin and End are dropped, unlike Unity,
		/// which draws them as immediate-mode geometry.
		/// </summary>
		public static void Begin(int mode)
		{
		}

		public static void End()
		{
		}

		public static void Color(Color c)
		{
		}

		public static void Vertex3(float x, float y, float z)
		{
		}

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}

	/// <summary>
	/// Drawing calls: nothing is drawn.
	/// </summary>
	public static class Graphics
	{
		/// <summary>
		/// Leaves dest unchanged, unlike Unity, which copies source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
		{
		}

		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation)
		{
		}

		public static void SetRenderTarget(RenderTexture rt)
		{
		}
	}

	/// <summary>
	/// Editor drawing: keeps the colour and matrix, draws nothing.
	/// </summary>
	public static class Gizmos
	{
		private static Color _color = UnityEngine.Color.white;
		private static Matrix4x4 _matrix = Matrix4x4.identity;

		public static Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return _matrix; }
			set { _matrix = value; }
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}
}
