/*
 * Owns the map's elements and coordinates them. Elements register through AddElement before Start,
 * which splits them into sorted level and gate lists, hooks the level menu's close event, focuses
 * the camera and refreshes everything without animation. Elements queue themselves during Refresh,
 * and AnimateElements plays that queue one after another, blocking input until the last one
 * reports back. Taps are tested against fixed boxes around each element, with friend markers
 * checked after. The sorted level list doubles as a flat tower index, shared with SnapCamera and
 * the marker manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapManager : MonoBehaviour {

	public UIMapScroll scroll;
	public UIMapLabelManager labels;
	public UIMapPathPoint pathPoint;
	public UIMapMarkerManager markers;
	public UISocialTabs socialTabs;
	
	public MeshRenderer levelIcon;
	public GameObject levelFinishedIcon;
	public GameObject artifactCompleteIcon;
	public MeshRenderer challengeIcon;
	public UILevelStars levelStars;
	
	public Transform levelHighlight;
	
	public Artifact artifact;
	
	public GameObject challengeTotem;
	
	public bool drawMinGroundHeight;
	public float minGroundHeight;
	
	public MeshFilter[] mapMeshes;
	
	public Collider[] mapHudColliders;
	
	/// <summary>
	/// Filled by AddElement, which can run before Start; Start and Update read it without a null
	/// check.
	/// </summary>
	protected List<UIMapElement> _mapElements;
	protected List<UIMapLevel> _levels;
	protected List<UIMapGate> _gates;
	
	/// <summary>
	/// Queue filled by AnimateElement during Refresh and emptied once DoAnimateElements finishes.
	/// </summary>
	protected List<UIMapElement> _animatingElements;
	
	protected System.Action _animateCallback;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		scroll.mapCamera.enabled = false;
	}
	
	void Start ()
	{
		_animatingElements = new List<UIMapElement>();
		_levels = new List<UIMapLevel>();
		_gates = new List<UIMapGate>();
		
		for(int n=0; n<_mapElements.Count; ++n)
		{
			UIMapLevel level = _mapElements[n] as UIMapLevel;
			if(level)
			{
				_levels.Add(level);
				continue;
			}
			UIMapGate gate = _mapElements[n] as UIMapGate;
			if(gate)
			{
				_gates.Add(gate);
				continue;
			}
		}
		
		// Sorting uses CompareTo, which leaves _levels in world-then-tower order so it can be
		// indexed as a flat list.
		_levels.Sort();
		_mapElements.Sort();
		
		labels.SetWorldData(1, _levels, _gates);
	
		UILevelMenu.instance.onCloseClicked += DeselectLevel;
		
		Select();
		SnapCamera();
		markers.Initialize(_levels);
		
		RefreshElements(false);
	}
	
	void OnDestroy()
	{
		if(UILevelMenu.instance)
			UILevelMenu.instance.onCloseClicked -= DeselectLevel;
	}
	
	// Update is called once per frame
	void Update ()
	{
		for(int n=0; n < _mapElements.Count; ++n)
		{
			// Each element gets a 0.25 s time offset, so the pulses are staggered along the map.
			_mapElements[n].MapUpdate(Time.time + n * 0.25f);
		}
	}
	
	/// <summary>
	/// Snaps the camera to the current tower
	/// </summary>
	public void SnapCamera()
	{
		// A world index of 0 counts as no world; it is replaced with the highest reached world and
		// its highest level.
		if(GameState.currentTower == null || GameState.currentWorld == null || GameState.currentWorld.index == 0)
		{
			GameState.currentWorld = ProgressKeeper.worldRegistry[ProgressKeeper.worldRegistry.highestWorld];
			GameState.currentTower = GameState.currentWorld[GameState.currentWorld.highestLevel];
		}
		
		int w = GameState.currentWorld.index;
		int p = 0;
		// The flat index sums the tower counts of worlds 1 to w-1, then adds the tower index.
		// Example: world 3, with worlds 1 and 2 holding 10 towers each, and tower 4 gives index
		// 24.
		for(int n=1; n < w; ++n)
		{
			p += ProgressKeeper.worldRegistry[n].towers.Length;
		}
		p += GameState.currentTower.index;
		scroll.CenterPoint(_levels[p].transform.position);
	}
	
	/// <summary>
	/// Makes this instance the main focus
	/// </summary>
	public void Select()
	{
		InputManager.mainCamera = scroll.mapCamera;
		scroll.mapCamera.enabled = true;
		labels.SelectWorld(1, scroll.mapCamera);
	}
	
	/// <summary>
	/// Deselects the world labels
	/// </summary>
	public void Deselect()
	{
		labels.DeselectWorld();
	}
	
	/// <summary>
	/// Adds the element.
	/// </summary>
	public void AddElement(UIMapElement element)
	{
		if(_mapElements == null)
			_mapElements = new List<UIMapElement>(48);
		_mapElements.Add(element);
	}
	
	public void AnimateElement(UIMapElement element)
	{
		_animatingElements.Add(element);	
	}
	
	/// <summary>
	/// Checks for a tapped map element
	/// </summary>
	/// <param name="r">The ray cast to check for collision against.</param>
	public bool SelectElement(Ray r)
	{
		// Each element is tested as a 3-unit cube centred 1.5 units above its position; the first
		// hit in list order wins.
		Bounds b = new Bounds(Vector3.zero, new Vector3(3, 3, 3));
		Vector3 pos = new Vector3(0, 1.5f, 0);

		int hitId = -1;
		for(int n=0; n < _mapElements.Count; ++n)
		{
			b.center = _mapElements[n].transform.position + pos;
			if(b.IntersectRay(r))
			{
				hitId = n;
				break;
			}
		}
		
		if(hitId == -1)
		{
			// check for friends
			List<UIMapMarker> men = markers.SelectedFriends(r);

			if(men == null)
				return false;
			
			socialTabs.Show(men);
			return true;
		}
			
		UIMapElement element = _mapElements[hitId];
		
		UIMapLevel level = element as UIMapLevel;
		if(level)
		{
			SelectLevel(level);
			return true;
		}
		
		UIMapGate gate = element as UIMapGate;
		if(gate)
		{
			SelectGate(gate);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Selects the level.
	/// </summary>
	/// <param name="level">Level.</param>
	public void SelectLevel(UIMapLevel level)
	{
		// Taps on locked towers are ignored.
		if(!level.tower.unlocked)
			return;
		
		scroll.SelectPoint(level.transform.position);
		
		GameState.currentWorld = level.world;
		GameState.currentTower = level.tower;
		
		UILevelMenu.instance.Show();
		labels.FadeLabels(false);
	}
	
	/// <summary>
	/// Selects the gate.
	/// </summary>
	/// <param name="gate">Gate.</param>
	public void SelectGate(UIMapGate gate)
	{
		if(!gate.unlocked || gate.passed)
			return;
		
		scroll.SelectPoint(gate.transform.position);
		UILevelMenu.instance.Show(null, gate);
	}
	
	/// <summary>
	/// Deselects the level.
	/// </summary>
	public void DeselectLevel()
	{
		labels.FadeLabels(true);
		UILevelMenu.instance.Hide();
	}
	
	public void RefreshElements(bool animate = true)
	{
		for(int n=0; n < _mapElements.Count; ++n)
		{
			_mapElements[n].Refresh();
		}
		if(animate)
			AnimateElements(null);
	}

	public void AnimateElements(System.Action callback)
	{
		_animateCallback = callback;
		DoAnimateElements(0);
	}
	
	protected void DoAnimateElements(int ind)
	{
		// Past the end of the queue, it is cleared, input is restored, and the stored callback
		// runs once and is dropped.
		if(ind >= _animatingElements.Count)
		{
			_animatingElements.Clear();
			InputManager.allowInput = true;
			if(_animateCallback != null)
				_animateCallback();
			_animateCallback = null;
			return;
		}
		
		// Input is blocked only at the start. An empty queue skips this and goes straight to the
		// finish branch.
		if(ind == 0)
			InputManager.allowInput = false;
		
		// An element marked animateCentered waits for the camera to glide to it first. Each
		// Animate callback moves on to the next index, so the elements play in queue order.
		if(_animatingElements[ind].animateCentered)
		{
			scroll.CenterPointAnim(_animatingElements[ind].transform.position, delegate() {
				_animatingElements[ind].Animate(delegate() {
					DoAnimateElements(ind + 1);
				});
			});
		}
		else
		{
			_animatingElements[ind].Animate(delegate() {
				DoAnimateElements(ind + 1);
			});
		}
	}
	
	public void SetMapHudEnabled(bool e)
	{
		for(int n=0; n < mapHudColliders.Length; ++n)
			mapHudColliders[n].enabled = e;
	}
}
