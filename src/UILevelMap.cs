/*
 * Shows a level map with a locator marker that follows the player. OnStart builds a material from
 * GameState.mapTexture and the detail texture, then fits the background mesh to mapBounds
 * converted to world space. Each LateUpdate maps GameState.position from a fixed content area into
 * mapBounds and moves the locator there. Showing the map hides coinsKeys, and hiding it shows them
 * again. Awake keeps the first instance as the singleton and destroys any later copy.
 */
using UnityEngine;
using System;

public class UILevelMap : AnimateShownHidden
{
	
	//==========================================================================================
	//SINGLETON
	//==========================================================================================
	public static UILevelMap instance { get; protected set; }
	
	protected override void Awake ()
	{
		if(instance != null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		base.Awake();
	}
	
	void OnDestroy ()
	{
		if(instance != this)
		{
			return;
		}
		
		instance = null;
	}
	
	//==========================================================================================
	
	public Renderer map;
	public Bounds mapBounds;
	public Transform locator;
	public AnimateShownHidden coinsKeys;
	public SlicedMesh background;
	public Texture2D detailTexture;
	
	protected override void OnStart ()
	{
		if(GameState.mapTexture == null)
		{
			Debug.Log("no map texture!");
		}
		
		Material mapMat = new Material(Shader.Find("Hidden/InGameMap"));
		
		mapMat.mainTexture = GameState.mapTexture;
		mapMat.SetTexture("_DetailTex", detailTexture);
		// Tiles the detail texture by the map's aspect ratio so it keeps square cells: a map 4
		// wide and 2 tall gives scale (2, 1).
		mapMat.SetTextureScale("_DetailTex", new Vector2(mapBounds.size.x/mapBounds.size.y, 1));
		mapMat.SetFloat("_Fade", 0.25f);
		
		map.sharedMaterial = mapMat;
		
		// The area of play that the map covers: x from -60 to 740 and y from -25 to 25, centred at
		// (340, 0).
		_contentBounds = new Bounds(new Vector3(340, 0.0f, 0.0f), new Vector3(800, 50.0f, 10.0f));
		
		Bounds backgroundBounds = new Bounds();
		backgroundBounds.SetMinMax(_transform.TransformPoint(mapBounds.min), _transform.TransformPoint(mapBounds.max));
		
		background.FitToBounds(backgroundBounds, true);
	}
	
	protected Bounds _contentBounds;
	void LateUpdate ()
	{
		Vector3 normalLocation = GRUtils.NormalizedBoundsCoordinates(GameState.position, _contentBounds);
		// Clamping keeps the locator on the map edge when the player is outside the content area;
		// z is left unclamped.
		normalLocation.x = Mathf.Clamp(normalLocation.x, 0.0f, 1.0f);
		normalLocation.y = Mathf.Clamp(normalLocation.y, 0.0f, 1.0f);
		
		Vector3 localLocation = GRUtils.TransformNormalizedBoundsCoordinates(normalLocation, mapBounds);
		
		locator.localPosition = localLocation;
	}
	
	public override void Show (Action callback)
	{
		base.Show(callback);
		
		coinsKeys.Hide();
	}
	
	public override void Hide (Action callback)
	{
		base.Hide(callback);
		
		coinsKeys.Show();
	}
}
