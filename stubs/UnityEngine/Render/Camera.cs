// Stand-in for Unity 4.x's Camera and CameraClearFlags (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}

	/// <summary>
	/// A camera that draws nothing but projects for real: camera space looks down -Z, and the
	/// projection comes from the orthographic or perspective settings unless one was set.
	/// </summary>
	public class Camera : Behaviour
	{
		private bool _orthographic;
		private float _orthographicSize = 5f;
		private float _fieldOfView = 60f;
		private float _aspect = -1f;
		private float _nearClipPlane = 0.3f;
		private float _farClipPlane = 1000f;
		private float _depth;
		private int _cullingMask = -1;
		private CameraClearFlags _clearFlags = CameraClearFlags.Skybox;
		private Color _backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		private RenderTexture _targetTexture;
		private bool _customProjection;
		private Matrix4x4 _projectionMatrix;
		private bool _customWorldToCamera;
		private Matrix4x4 _worldToCameraMatrix;

		/// <summary>
		/// The first enabled camera on an active GameObject named "Main Camera" (Unity's
		/// MainCamera), or else the first enabled camera on an active GameObject.
		/// </summary>
		public static Camera main
		{
			get
			{
				List<Camera> cameras = GameObject.FindActive<Camera>();
				Camera first = null;
				for (int i = 0; i < cameras.Count; i++)
				{
					if (!cameras[i].enabled) continue;
					if (cameras[i].gameObject.name == "Main Camera") return cameras[i];
					if (first == null) first = cameras[i];
				}
				return first;
			}
		}

		#region Settings

		public bool orthographic
		{
			get { return _orthographic; }
			set { _orthographic = value; }
		}

		/// <summary>Unity 4's name for orthographic.</summary>
		public bool isOrthoGraphic
		{
			get { return _orthographic; }
			set { _orthographic = value; }
		}

		public float orthographicSize
		{
			get { return _orthographicSize; }
			set { _orthographicSize = value; }
		}

		public float fieldOfView
		{
			get { return _fieldOfView; }
			set { _fieldOfView = value; }
		}

		/// <summary>Width over height of the target (texture or screen) unless set.</summary>
		public float aspect
		{
			get { return _aspect > 0f ? _aspect : pixelWidth / pixelHeight; }
			set { _aspect = value; }
		}

		public float nearClipPlane
		{
			get { return _nearClipPlane; }
			set { _nearClipPlane = value; }
		}

		public float farClipPlane
		{
			get { return _farClipPlane; }
			set { _farClipPlane = value; }
		}

		public float depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		public int cullingMask
		{
			get { return _cullingMask; }
			set { _cullingMask = value; }
		}

		public CameraClearFlags clearFlags
		{
			get { return _clearFlags; }
			set { _clearFlags = value; }
		}

		public Color backgroundColor
		{
			get { return _backgroundColor; }
			set { _backgroundColor = value; }
		}

		public RenderTexture targetTexture
		{
			get { return _targetTexture; }
			set { _targetTexture = value; }
		}

		private float pixelWidth
		{
			get { return _targetTexture != null ? _targetTexture.width : Screen.width; }
		}

		private float pixelHeight
		{
			get { return _targetTexture != null ? _targetTexture.height : Screen.height; }
		}

		#endregion

		#region Matrices

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (_customProjection) return _projectionMatrix;
				if (!_orthographic) return Matrix4x4.Perspective(_fieldOfView, aspect, _nearClipPlane, _farClipPlane);
				float halfWidth = _orthographicSize * aspect;
				return Matrix4x4.Ortho(-halfWidth, halfWidth, -_orthographicSize, _orthographicSize, _nearClipPlane, _farClipPlane);
			}
			set
			{
				_projectionMatrix = value;
				_customProjection = true;
			}
		}

		/// <summary>The transform's world-to-local matrix with Z flipped, unless set.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				if (_customWorldToCamera) return _worldToCameraMatrix;
				Matrix4x4 m = transform.worldToLocalMatrix;
				m.m20 = -m.m20;
				m.m21 = -m.m21;
				m.m22 = -m.m22;
				m.m23 = -m.m23;
				return m;
			}
			set
			{
				_worldToCameraMatrix = value;
				_customWorldToCamera = true;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		#endregion

		#region Projection

		/// <summary>Viewport x and y in 0..1; z is the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
			return new Vector3((clip.x / clip.w + 1f) * 0.5f, (clip.y / clip.w + 1f) * 0.5f, -c.z);
		}

		/// <summary>
		/// The world point at viewport x and y, position.z in front of the camera: the line through
		/// the near and far points of that viewport spot, met at that depth.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inverse = projectionMatrix.inverse;
			float x = position.x * 2f - 1f;
			float y = position.y * 2f - 1f;
			Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1f));
			Vector3 far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
			float t = (-position.z - near.z) / (far.z - near.z);
			return cameraToWorldMatrix.MultiplyPoint(near + (far - near) * t);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		/// <summary>A ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane));
			Vector3 next = ViewportToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane + 1f));
			return new Ray(start, next - start);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
		}

		#endregion

		/// <summary>Draws nothing.</summary>
		public void Render()
		{
		}

		/// <summary>Draws nothing, so the replacement changes nothing.</summary>
		public void SetReplacementShader(Shader shader, string replacementTag)
		{
		}
	}
}
