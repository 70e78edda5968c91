using UnityEngine;

/// <summary>
/// The one coin mesh that every Coin and DropCoin shows. It spins about y by rewriting its
/// vertices, so all coins turn together without touching their transforms; CollectibleAnimator
/// advances it each frame.
/// </summary>
public static class CoinMeshAnimator
{
	public const int segments = 12;
	public const float radius = 0.4f;
	public const float thickness = 0.1f;
	/// <summary>
	/// Degrees per second.
	/// </summary>
	public const float spinSpeed = 180f;

	private static Mesh _mesh;
	private static Vector3[] _restVertices;
	private static Vector3[] _vertices;

	public static Mesh mesh
	{
		get
		{
			if (_mesh == null)
				Build();
			return _mesh;
		}
	}

	/// <summary>
	/// Turns the coin to its angle at the given time.
	/// </summary>
	public static void Animate(float time)
	{
		if (_mesh == null)
			Build();

		float angle = time * spinSpeed * Mathf.Deg2Rad;
		float cos = Mathf.Cos(angle);
		float sin = Mathf.Sin(angle);
		for (int i = 0; i < _restVertices.Length; i++)
		{
			Vector3 v = _restVertices[i];
			_vertices[i] = new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
		}
		_mesh.vertices = _vertices;
		_mesh.RecalculateBounds();
	}

	/// <summary>
	/// A disc facing the camera: a front fan at -thickness/2 and a back fan at +thickness/2, each a
	/// centre vertex and a ring.
	/// </summary>
	private static void Build()
	{
		int ring = segments + 1;
		_restVertices = new Vector3[ring * 2];
		_vertices = new Vector3[_restVertices.Length];
		Vector2[] uv = new Vector2[_restVertices.Length];
		int[] triangles = new int[segments * 6];

		for (int side = 0; side < 2; side++)
		{
			float z = side == 0 ? -thickness * 0.5f : thickness * 0.5f;
			int o = side * ring;
			_restVertices[o] = new Vector3(0, 0, z);
			uv[o] = new Vector2(0.5f, 0.5f);
			for (int i = 0; i < segments; i++)
			{
				float a = i * Mathf.PI * 2f / segments;
				float x = Mathf.Sin(a);
				float y = Mathf.Cos(a);
				_restVertices[o + 1 + i] = new Vector3(x * radius, y * radius, z);
				uv[o + 1 + i] = new Vector2(x * 0.5f + 0.5f, y * 0.5f + 0.5f);

				int next = (i + 1) % segments;
				int t = (side * segments + i) * 3;
				triangles[t] = o;
				// The back fan winds the other way so it faces away from the camera.
				triangles[t + 1] = o + 1 + (side == 0 ? i : next);
				triangles[t + 2] = o + 1 + (side == 0 ? next : i);
			}
		}

		_mesh = new Mesh();
		_mesh.vertices = _restVertices;
		_mesh.triangles = triangles;
		_mesh.uv = uv;
		_mesh.RecalculateBounds();
		_restVertices.CopyTo(_vertices, 0);
	}
}
