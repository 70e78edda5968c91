/*
 * Keeps a 256×64 render texture of lighting bytes that shaders read through the global LightingTex
 * and LightingMatrix. The constructor clears it to white and builds a world-to-texel matrix.
 * Restart rewinds to the first byte and draws a first batch, and each Update draws as many more
 * bytes as the camera has moved right, then publishes the camera's clip-to-lighting matrix. Bytes
 * are laid out column by column, each column holding height bytes, and columns wrap around the
 * texture width. While lighting is off, a flat grey texture and an identity matrix are bound
 * instead.
 */
using UnityEngine;

public class LightingTexture
{
	protected RenderTexture _lighting;
	protected Texture2D _blank;
	protected byte[] _data;
	protected float _previousX;
	protected Vector2 _gridStart;
	protected int _previousIndex;
	protected Matrix4x4 _world2Lighting;
	protected Material _material;
	protected Vector2 _dimensions;
	protected bool _lightingActive;

	public bool lightingActive
	{
		get{ return _lightingActive; }
		set
		{
			if(_lightingActive == value) return;

			// The quality setting can veto turning lighting on, so the stored value may stay false
			// even when true is assigned.
			_lightingActive = value && AdventureBeaksQuality.blockLighting;

			if(_lightingActive)
			{
				Shader.SetGlobalTexture("LightingTex", _lighting);
			}
			else
			{
				Shader.SetGlobalTexture("LightingTex", _blank);
				Shader.SetGlobalMatrix("LightingMatrix", Matrix4x4.identity);
			}
		}
	}

	public LightingTexture(byte[] data, float height, Vector2 gridStart)
	{
		_material = new Material(Shader.Find("Hidden/VertexColorBlit"));

		Color grey = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		_blank = new Texture2D(2, 2);
		_blank.SetPixels(new Color[]{ grey, grey, grey, grey });
		_blank.wrapMode = TextureWrapMode.Repeat;
		_blank.Apply();

		// Set to true first so that the later assignment of false gets past the setter's equality
		// check and binds the blank texture.
		_lightingActive = true;

		if(data == null || !AdventureBeaksQuality.blockLighting)
		{
			lightingActive = false;
			return;
		}

		_lighting = new RenderTexture(256, 64, 0, RenderTextureFormat.RGB565, RenderTextureReadWrite.Default);
		_lighting.wrapMode = TextureWrapMode.Repeat;
		_data = data;
		_gridStart = gridStart;
		_dimensions = new Vector2(_lighting.width, height);

		// Fills the whole texture with white by drawing a full-screen quad in orthographic space.
		RenderTexture.active = _lighting;
		GL.PushMatrix();
		_material.SetPass(0);
		GL.LoadOrtho();
		GL.Begin(GL.TRIANGLES);
		GL.Color(Color.white);
		GL.Vertex3(0f, 0f, 0f);
		GL.Vertex3(1f, 1f, 0f);
		GL.Vertex3(0f, 1f, 0f);
		GL.Vertex3(0f, 0f, 0f);
		GL.Vertex3(1f, 0f, 0f);
		GL.Vertex3(1f, 1f, 0f);
		GL.End();
		GL.PopMatrix();
		RenderTexture.active = null;

		// Offsets by the grid start and scales world units to texels; z is scaled to zero so depth
		// never affects the lookup.
		_world2Lighting = Matrix4x4.TRS(new Vector3(-_gridStart.x / _lighting.width, -_gridStart.y / _lighting.height), Quaternion.identity, new Vector3(1f / _lighting.width, 1f / _lighting.height, 0f));
		Shader.SetGlobalTexture("LightingTex", _lighting);
	}

	public void Restart(float startingX)
	{
		if(_data == null) return;

		lightingActive = true;
		_previousX = startingX;
		_previousIndex = 0;
		UpdateTexture(Mathf.CeilToInt(6050f));
	}

	public void Update(Camera mainCam)
	{
		if(!_lightingActive) return;

		Vector3 camPos = mainCam.transform.position;
		float deltaX = camPos.x - _previousX;

		if(deltaX >= 0f)
		{
			// Each world unit the camera moves right advances one column of height bytes; moving
			// left draws nothing and leaves _previousX unchanged.
			UpdateTexture(Mathf.CeilToInt(deltaX * _dimensions.y));
			_previousX = camPos.x;
		}

		Matrix4x4 m = _world2Lighting * mainCam.cameraToWorldMatrix * mainCam.projectionMatrix.inverse;
		Shader.SetGlobalMatrix("LightingMatrix", m);
	}

	protected void UpdateTexture(int amount)
	{
		int end = Mathf.Min(_previousIndex + amount, _data.Length);
		if(_previousIndex >= end) return;

		float invWidth = 1f / _dimensions.x;
		float invHeight = 1f / _dimensions.y;
		float invByte = 1f / 255f;
		float texelWidth = 1f / _lighting.width;
		float texelHeight = 1f / _lighting.height;

		RenderTexture temp = RenderTexture.GetTemporary(_lighting.width, _lighting.height, _lighting.depth, _lighting.format, RenderTextureReadWrite.Default);
		// Round-trips the current contents through a temporary texture so the columns already
		// drawn survive DiscardContents before new quads are added.
		Graphics.Blit(_lighting, temp);
		_lighting.DiscardContents();
		Graphics.Blit(temp, _lighting);
		RenderTexture.ReleaseTemporary(temp);

		RenderTexture.active = _lighting;
		GL.PushMatrix();
		_material.SetPass(0);
		GL.LoadOrtho();
		GL.Begin(GL.TRIANGLES);

		for(int i = _previousIndex; i < end; i ++)
		{
			// Example with height 64: i = 130 gives column 2, row 2; i = 16450 gives column 257,
			// which wraps to column 1.
			int column = Mathf.FloorToInt(i * invHeight);
			int row = i - (int)(column * _dimensions.y);
			column -= Mathf.FloorToInt(column * invWidth) * (int)_dimensions.x;

			float left = column * texelWidth;
			float right = (column + 1f) * texelWidth;
			float bottom = row * texelHeight;
			float top = (row + 1f) * texelHeight;
			float value = _data[i] * invByte;

			GL.Color(new Color(value, value, value, value));
			GL.Vertex3(left, bottom, 0f);
			GL.Vertex3(right, top, 0f);
			GL.Vertex3(left, top, 0f);
			GL.Vertex3(left, bottom, 0f);
			GL.Vertex3(right, bottom, 0f);
			GL.Vertex3(right, top, 0f);
		}

		GL.End();
		GL.PopMatrix();
		RenderTexture.active = null;

		// Drawing resumes from here next time, so each byte is drawn once until Restart rewinds to
		// zero.
		_previousIndex = end;
	}
}
