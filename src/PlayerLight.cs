/*
 * Renders a circular 2D light that follows an attached transform and casts quad shadows from
 * nearby box colliders. Awake builds the light, vignette and shadow meshes plus a separate cutout
 * disc, and registers the light with RenderLighting. Trigger events keep a list of up to
 * shadowCount box colliders, and each LateUpdate rebuilds one shadow quad per listed collider in
 * the light's local space. Draw renders the vignette, then the shadows, then the light, all with
 * the light's matrix. Switch tweens the light and cutout scale and the global shader values, while
 * ForceSwitch applies the end state at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLight : MonoBehaviour
{
	public const float radius = 8f;
	public const int lightDivisions = 32;
	/// <summary>
	/// Capacity of the shadow mesh in quads; colliders beyond it cast no shadow.
	/// </summary>
	public const int shadowCount = 40;
	public Transform glow;
	public Material shadowMaterial;
	public Material lightMaterial;
	public Material vignetteMaterial;
	
	//meshes
	protected Mesh _lightMesh;
	protected Mesh _shadowMesh;
	protected Mesh _vignetteMesh;
	
	//shadow casters
	protected GRList<BoxCollider> _boxCasters;
	
	//state
	protected Transform _transform;
	protected Transform _attachment;
	protected Transform _cutout;
	protected bool _on = false;
	/// <summary>
	/// Ids of the running light and cutout tweens, or -1 when none is running; the completion
	/// handlers reset them.
	/// </summary>
	protected int _anim0;
	protected int _anim1;
	protected Vector3 _startScale;
	protected Vector3 _targetScale;
	/// <summary>
	/// Working copy of the shadow mesh vertices, four per collider slot; changes reach the mesh
	/// only when assigned back to it.
	/// </summary>
	protected Vector3[] _shadowVerts;
	
	public bool on{ get{ return _on; } }
	
	void Awake()
	{
		_transform = transform;
		_boxCasters = new GRList<BoxCollider>(shadowCount);
		_lightMesh = CreateLight(5f, 1f);
		// CreateShadows fills _shadowVerts, which the trigger callbacks and LateUpdate write into.
		_shadowMesh = CreateShadows();
		_vignetteMesh = CreateLight(8f, 4f);
		GameObject go = new GameObject("_cutout");
		MeshFilter mf = go.AddComponent<MeshFilter>();
		mf.sharedMesh = CreateLight(8, 0.1f);
		Material m = new Material(Shader.Find("Hidden/ForegroundCutout"));
		go.AddComponent<MeshRenderer>().sharedMaterial = m;
		_cutout = go.transform;
		// The cutout and glow become siblings of the light, so they do not inherit its scale;
		// their scale is set separately by the tweens, DoSwitchLight and ForceSwitch.
		_cutout.parent = _transform.parent;
		_cutout.localPosition = _transform.localPosition + new Vector3(0, 0, -5f);
		glow.parent = _transform.parent;
		
		// Starts in the off state: value 0 and the radius 0.1 that DoSwitchLight also yields at
		// zero scale.
		Shader.SetGlobalFloat("_PlayerLightValue", 0f);
		Shader.SetGlobalFloat("_PlayerLightRadius", 0.1f);
		RenderLighting.RegisterLight(this);
		_anim0 = _anim1 = -1;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Non-box colliders, repeats and colliders past the capacity are ignored.
		if( _boxCasters.count >= shadowCount ) return;
		BoxCollider bc = other as BoxCollider;
		if( !bc ) return;
		if( _boxCasters.Contains(bc) ) return;
		
		//save
		_boxCasters.Add(bc);
	}

	void OnTriggerExit(Collider other)
	{
		BoxCollider bc = other as BoxCollider;
		if( !bc ) return;
		if( !_boxCasters.Remove(bc) ) return;
		
		//zero out unused frame
		int index = _boxCasters.count * 4;
		_shadowVerts[index] = Vector3.zero;
		_shadowVerts[index + 1] = Vector3.zero;
		_shadowVerts[index + 2] = Vector3.zero;
		_shadowVerts[index + 3] = Vector3.zero;
		// With no casters left, LateUpdate returns before uploading, so the cleared buffer is
		// pushed here.
		if( index == 0 ) _shadowMesh.vertices = _shadowVerts;
	}

	void LateUpdate()
	{
		//position light
		if( _attachment != null )
		{
			// The light sits at the attachment's position in the parent's space, shifted left 0.75
			// and clamped; a local position of (2, 3) becomes (0.45, 1.75).
			Vector3 localPos = _transform.parent.InverseTransformPoint(_attachment.position);
			localPos.x = Mathf.Clamp(localPos.x - 0.75f, -1f, 0.45f);
			localPos.y = Mathf.Clamp(localPos.y, 0.25f, 1.75f);
			localPos.z = 0;
			_transform.localPosition = localPos;
			
			//set shader variable
			Vector4 v = _attachment.position;
			v.z = -0.5f;
			v.w = 1;
			Shader.SetGlobalVector("_PlayerLightPosition", v);
			v.z = -2;
			glow.position = v;
			glow.forward = Vector3.forward;
		}
		
		if( _boxCasters.count == 0 ) return;
		
		//build buffer
		for( int ind = 0; ind < _boxCasters.count; ++ind )
		{
			PositionShadowSquare(_boxCasters[ind], ind);
		}
		//draw
		_shadowMesh.vertices = _shadowVerts;
	}

	public void Attach(Transform t)
	{
		_attachment = t;
	}

	public void Switch(bool o)
	{
		// A call with the current state does nothing, so a running tween is not restarted.
		if( _on == o ) return;
		
		_on = o;	
		// Starting from the current scale lets a switch reversed mid-tween continue from where it
		// is.
		_startScale = _transform.localScale;
		System.Func<float, float, float> ease;
		float delay, delay2, time;

		if( _on )
		{
			delay = 0.05f;	delay2 = 0;	time = 0.3f;
			_targetScale = Vector3.one;
			ease = GoKitLiteEasing.Back.EaseOut;
			// Objects are enabled before growing; when turning off they are disabled only in the
			// completion handlers, after shrinking.
			gameObject.SetActive(_on);
			_cutout.gameObject.SetActive(_on);
			Shader.SetGlobalFloat("_PlayerLightValue", 1f);
		}
		else
		{
			delay = 0;	delay2 = 0.05f;	time = 0.05f;
			_targetScale = Vector3.zero;
			ease = GoKitLiteEasing.Quadratic.EaseIn;
		}
		
		// Stops earlier tweens so two tweens do not drive the same scale.
		if( _anim0 != -1 ) GoKitLite.instance.stopTween(_anim0, false);
		if( _anim1 != -1 ) GoKitLite.instance.stopTween(_anim1, false);
		
		// Turning on, the light grows over 0.3 s after a 0.05 s delay while the cutout starts at
		// once. Turning off, the light shrinks in 0.05 s and the cutout follows after 0.05 s.
		_anim0 = GoKitLite.instance.customAction(_transform, time, DoSwitchLight, delay, ease, false)
						 .setCompletionHandler(FinishLightSwitch).getId();
		_anim1 = GoKitLite.instance.scaleTo(_cutout, 0.25f, _targetScale, delay2, ease, false, false)
						 .setCompletionHandler(FinishCutoutSwitch).getId();
	}

	public void ForceSwitch(bool o)
	{
		// Applies the end state immediately, without the equality check that Switch has.
		_on = o;
		gameObject.SetActive(_on);
		_cutout.gameObject.SetActive(_on);
		//stop any animations
		if( _anim0 != -1 ) GoKitLite.instance.stopTween(_anim0, false);
		if( _anim1 != -1 ) GoKitLite.instance.stopTween(_anim1, false);
		
		if( on )
		{
			_transform.localScale = Vector3.one;
			_cutout.localScale = Vector3.one;
			glow.localScale = Vector3.one;
			Shader.SetGlobalFloat("_PlayerLightValue", 1f);
			Shader.SetGlobalFloat("_PlayerLightRadius", 5f);
		}
		else
		{
			_transform.localScale = Vector3.zero;
			_cutout.localScale = Vector3.zero;
			glow.localScale = Vector3.zero;
			Shader.SetGlobalFloat("_PlayerLightValue", 0f);
			Shader.SetGlobalFloat("_PlayerLightRadius", 0.1f);
		}
	}

	public void Draw()
	{
		// Skipped while the light is deactivated after switching off.
		if( !gameObject.activeInHierarchy ) return;
		
		// All three meshes are in the light's local space, including the shadow vertices
		// PositionShadowSquare converts, so one matrix serves them all.
		Matrix4x4 m = _transform.localToWorldMatrix;
		//draw vignette first
		vignetteMaterial.SetPass(0);
		Graphics.DrawMeshNow(_vignetteMesh, m);
		
		//draw shadows second
		shadowMaterial.SetPass(0);
		Graphics.DrawMeshNow(_shadowMesh, m);
		
		//draw light
		lightMaterial.SetPass(0);
		Graphics.DrawMeshNow(_lightMesh, m);
	}

	protected void PositionShadowSquare(BoxCollider c, int index)
	{
		Transform t = c.transform;
		
		//compute light and mid lines in local space
		Vector3 r = t.InverseTransformPoint(_transform.position); r.z = 0;
		Vector3 size = c.size * 0.5f;
		
		//determine location along x-axis
		int val = 3 * 10;
		if( r.x < -size.x + c.center.x ) val = 10;
		else if( r.x < size.x + c.center.x ) val = 20;
		
		//determine location along y-axis
		if( r.y < -size.y + c.center.y ) val += 2;
		else if( r.y < size.y + c.center.y ) val += 1;
		
		//determine points
		Vector3 p0, p1, p2;
		// Each case picks the two box corners that bound the silhouette as seen from the light. A
		// light inside the box (21) gets both corners at the center, so its quad has no area.
		switch( val )
		{
			//top-left
			case 10:
				p0 = new Vector2(size.x, size.y);
				p2 = new Vector2(-size.x, -size.y);
				break;
			//top
			case 20:
				p0 = new Vector2(size.x, size.y);
				p2 = new Vector2(-size.x, size.y);
				break;
			//top-right
			case 30:
				p0 = new Vector2(size.x, -size.y);
				p2 = new Vector2(-size.x, size.y);
				break;
			//left
			case 11:
				p0 = new Vector2(-size.x, size.y);
				p2 = new Vector2(-size.x, -size.y);
				break;
			//right
			case 31:
				p0 = new Vector2(size.x, -size.y);
				p2 = new Vector2(size.x, size.y);
				break;
			//bottom-left
			case 12:
				p0 = new Vector2(-size.x, size.y);
				p2 = new Vector2(size.x, -size.y);
				break;
			//bottom
			case 22:
				p0 = new Vector2(-size.x, -size.y);
				p2 = new Vector2(size.x, -size.y);
				break;
			//bottom-right
			case 32:
				p0 = new Vector2(-size.x, -size.y);
				p2 = new Vector2(size.x, size.y);
				break;
			//contains
			default:
				p0 = Vector3.zero;
				p2 = Vector3.zero;
				break;
		}
		
		//add in center
		p0 += c.center;
		p2 += c.center;
		
		// Each corner is extended 1000 units along the ray from the light, forming the far edge of
		// the shadow quad.
		p1 = p0 + (p0 - r).normalized * 1000f;
		Vector3 p3 = p2 + (p2 - r).normalized * 1000f;

		//set points in shadow buffer for all four points
		//convert points to local space
		//this allows us to have multiple colliders
		Matrix4x4 m = _transform.worldToLocalMatrix * t.localToWorldMatrix;
		// Vertex order p0, p1, p2, p3 matches the two triangles per quad built in CreateShadows.
		int bufferIndex = index * 4;
		_shadowVerts[bufferIndex + 0] = m.MultiplyPoint(p0);
		_shadowVerts[bufferIndex + 1] = m.MultiplyPoint(p1);
		_shadowVerts[bufferIndex + 2] = m.MultiplyPoint(p2);
		_shadowVerts[bufferIndex + 3] = m.MultiplyPoint(p3);
		_shadowVerts[bufferIndex + 0].z = 0;
		_shadowVerts[bufferIndex + 1].z = 0;
		_shadowVerts[bufferIndex + 2].z = 0;
		_shadowVerts[bufferIndex + 3].z = 0;
	}
	
	protected Mesh CreateShadows()
	{
		//create buffers
		int count = shadowCount * 4; // shadowcount * 4 vertices
		
		//vertex and index buffers
		Vector3[] vs = new Vector3[count];
		int[] tris = new int[shadowCount * 6];
		
		//fill index buffer
		for( int i = 0; i < shadowCount; ++i )
		{
			//index
			int v = i * 4;
			int ti = i * 6;
			
			//triangle 1
			tris[ti + 0] = v + 0;
			tris[ti + 1] = v + 1;
			tris[ti + 2] = v + 2;
			
			//triangle 2
			tris[ti + 3] = v + 1;
			tris[ti + 4] = v + 3;
			tris[ti + 5] = v + 2;
		}
		
		//fill other buffers
		Mesh mesh = new Mesh();
		mesh.vertices = vs;
		mesh.triangles = tris;
		
		// Mesh.vertices returns a copy, so this array is edited in place and reassigned to the
		// mesh to take effect.
		_shadowVerts = mesh.vertices;
		
		return mesh;
	}
	
	/// <summary>
	/// Builds a fan disc of lightDivisions rim vertices of radius r at depth d, with the center
	/// vertex last. Sine for x and cosine for y put vertex 0 at (0, r) and step clockwise. The UVs
	/// map the circle onto the unit square centered at (0.5, 0.5).
	/// </summary>
	protected Mesh CreateLight(float r, float d = 0.1f)
	{
		int vertCount = lightDivisions + 1;
		Vector3[] vertices = new Vector3[vertCount];
		int[] tris = new int[lightDivisions * 3];
		Vector2[] uvs = new Vector2[vertices.Length];
		
		//create verts
		float offset = 2 * Mathf.PI / lightDivisions;
		for( int i = 0; i < vertCount -1; ++i )
		{
			Vector2 v = new Vector3(Mathf.Sin(offset * i), Mathf.Cos(offset * i));
			vertices[i] = new Vector3(v.x * r, v.y * r, d);
			uvs[i] = v * 0.5f + new Vector2(0.5f, 0.5f);
		}
		vertices[vertices.Length -1] = new Vector3(0, 0, 0.1f);
		uvs[vertices.Length -1] = new Vector2(0.5f, 0.5f);
		
		//create tris
		for( int i = 0; i < lightDivisions; ++i )
		{
			int t = i * 3;
		    tris[t + 0] = i;
			// The last triangle wraps to vertex 0; i = 31 gives (31, 0, 32).
			tris[t + 1] = (i + 1 < lightDivisions) ? i+1 : 0;
			tris[t + 2] = lightDivisions;
		}
		
		//create mesh
		Mesh m = new Mesh();
		m.vertices = vertices;
		m.triangles = tris;
		m.uv = uvs;
		
		return m;
	}
	
	/// <summary>
	/// Builds a square frame of half-width 100 with a hole of radius 8: four corner vertices, then
	/// 32 ring vertices starting at index 4. Each ring vertex fans to the corner for its block of
	/// eight, and each corner joins the next corner and ring vertex 8i+4.
	/// </summary>
	protected Mesh CreateCutout()
	{
		//create tris
		Vector3[] vs = new Vector3[36];
		int[] tris = new int[vs.Length * 3];
		
		//create verts
		vs[0] = new Vector3(100f, 100, -1.1f);
		vs[1] = new Vector3(100f, -100, -1.1f);
		vs[2] = new Vector3(-100f, -100, -1.1f);
		vs[3] = new Vector3(-100f, 100, -1.1f);
		float offset = 2 * Mathf.PI / 32;
		for( int i = 4; i < vs.Length; ++i )
		{
			Vector2 v = new Vector3(Mathf.Sin(offset * i), Mathf.Cos(offset * i));
			vs[i] = new Vector3(v.x * 8f, v.y * 8f, -1.1f);
		}
		
		//create tris
		int fieldCount = 8;
		for( int i = 0; i < vs.Length; ++i )
		{
			int t = i * 3;
			if( i < 4 )
			{
				tris[t + 0] = i;
				tris[t + 1] = (i == 3) ? 0 : i +1;
				tris[t + 2] = fieldCount * i + 4;
			}
			else
			{
				int offsetVert;
				if( i < fieldCount + 4 ) offsetVert = 1;
				else if( i < (fieldCount * 2) + 4 ) offsetVert = 2;
				else if( i < (fieldCount * 3) + 4 ) offsetVert = 3;
				else offsetVert = 0;
				tris[t + 0] = i;
				tris[t + 1] = offsetVert;
				tris[t + 2] = (i == vs.Length -1) ? 4 : i + 1;
			}
		}

		//create mesh
		Mesh m = new Mesh();
		m.vertices = vs;
		m.triangles = tris;
		return m;
	}

	protected void DoSwitchLight(Transform tran, float t)
	{
		// The radius follows the scale; scale 0.5 gives 0.5 × 5 + 0.1 = 2.6.
		_transform.localScale = VectorUtils.Lerp(_startScale, _targetScale, t);
		glow.transform.localScale = _transform.localScale;
		
		Shader.SetGlobalFloat("_PlayerLightRadius", _transform.localScale.x * 5f + 0.1f);
	}
	
	protected void FinishLightSwitch(Transform t)
	{
		_anim0 = -1;
		// Deactivation waits until the shrink finishes; when turning on, everything was already
		// enabled in Switch.
		if( !_on )
		{
			gameObject.SetActive(false);
			Shader.SetGlobalFloat("_PlayerLightValue", 0f);
		}
	}
	
	protected void FinishCutoutSwitch(Transform t)
	{
		// As above, the cutout is hidden only after its shrink ends.
		_anim1 = -1;
		if( !_on )
		{
			_cutout.gameObject.SetActive(false);
		}
	}
}
