using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The artifact radar: while GameState.artifactRadar is on, each artifact piece still to be found
/// gets a HUD pointer at its screen position, kept inside the screen edges and turned from the
/// player towards the piece. A piece that is collected, grabbed or back in its pool has no pointer.
/// </summary>
public class UIArtifactFinder : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIArtifactFinder instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Camera hudCamera;
	/// <summary>
	/// HUD arrow pointing along its local up.
	/// </summary>
	public Transform pointerPrefab;
	/// <summary>
	/// Viewport distance kept from the screen edges.
	/// </summary>
	public float edgeMargin = 0.08f;

	public Transform player;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected List<Transform> _artifacts;
	protected List<Transform> _pointers;
	protected bool _active;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		_artifacts = new List<Transform>();
		_pointers = new List<Transform>();
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	/// <summary>
	/// Pieces come from a pool and register each time a level loads them, so each is kept once.
	/// </summary>
	public void AddArtifact(Transform t)
	{
		if(_artifacts.Contains(t)) return;
		
		Transform pointer = Instantiate(pointerPrefab) as Transform;
		pointer.parent = transform;
		pointer.gameObject.SetActive(false);
		
		_artifacts.Add(t);
		_pointers.Add(pointer);
	}

	public void RefreshActive()
	{
		_active = GameState.artifactRadar;
		
		if(!_active)
		{
			for(int i = 0; i < _pointers.Count; i++)
				_pointers[i].gameObject.SetActive(false);
		}
	}

	void LateUpdate()
	{
		if(!_active || player == null) return;
		
		Camera cam = Camera.main;
		Vector3 from = cam.WorldToViewportPoint(player.position);
		
		for(int i = 0; i < _artifacts.Count; i++)
		{
			Transform a = _artifacts[i];
			Transform pointer = _pointers[i];
			
			// A piece still to be found is active and can be touched.
			bool show = a != null && a.gameObject.activeInHierarchy && a.collider != null && a.collider.enabled;
			pointer.gameObject.SetActive(show);
			if(!show) continue;
			
			Vector3 v = cam.WorldToViewportPoint(a.position);
			// Turned in screen space so a rolled camera (UPSIDEDOWN) points the right way.
			Vector3 dir = new Vector3((v.x - from.x) * cam.aspect, v.y - from.y, 0f);
			
			v.x = Mathf.Clamp(v.x, edgeMargin, 1f - edgeMargin);
			v.y = Mathf.Clamp(v.y, edgeMargin, 1f - edgeMargin);
			v.z = hudCamera.nearClipPlane;
			
			Vector3 pos = hudCamera.ViewportToWorldPoint(v);
			pos.z = transform.position.z;
			pointer.position = pos;
			if(Vector3.SqrMagnitude(dir) > 0f)
				pointer.rotation = Quaternion.FromToRotation(Vector3.up, dir);
		}
	}
}
