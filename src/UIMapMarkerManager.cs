/*
 * Places pooled friend markers on level tiles by each friend's current world and tower, keeping
 * one marker list per level. Markers are rebuilt from scratch whenever the friend list updates,
 * once Initialize has supplied the sorted levels; logging out frees them all. SelectedFriends
 * returns the list of the first level whose markers a ray hits.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapMarkerManager : MonoBehaviour {

	public UIMapManager manager;
	public UIMapMarker marker;
	
	public Vector3 markerOffset;
	public Vector3 multipleDisplacement;
	
	protected List<UIMapLevel> _levels;
	protected List<UIMapMarker>[] _markers;
	
	void Awake()
	{
		marker.CreateRecycler(true);
	}
	
	void Start()
	{
		ProgressKeeper.socialProgress.friendsListUpdated += OnFriendsUpdated;
		ProgressKeeper.socialProgress.loggedOut += OnLoggedOut;
		
		OnFriendsUpdated();
	}
	
	void OnDestroy()
	{
		marker.DestroyRecycler();
		ProgressKeeper.socialProgress.friendsListUpdated -= OnFriendsUpdated;
		ProgressKeeper.socialProgress.loggedOut -= OnLoggedOut;
	}
	
	public void Initialize(List<UIMapLevel> l)
	{
		_levels = l;
		_markers = new List<UIMapMarker>[l.Count];
		for(int n=0; n<_markers.Length; ++n)
			_markers[n] = new List<UIMapMarker>(10);
		
		OnFriendsUpdated();
	}
	
	public List<UIMapMarker> SelectedFriends(Ray r)
	{
		Bounds b = new Bounds(Vector3.zero, new Vector3(3, 3, 3));
		Vector3 pos = new Vector3(0, 1.5f, 1.5f);

		int hitId = -1;
		for(int n=0; n < _markers.Length; ++n)
		{
			List<UIMapMarker> ms = _markers[n];
			bool found = false;
			for(int i=0; i<ms.Count; ++i)
			{
				b.center = ms[i].transform.position + pos;
				if(b.IntersectRay(r))
				{
					found = true;
					break;
				}
			}
			
			if(found)
			{
				hitId = n;
				break;
			}
				
		}
		
		if(hitId == -1)
			return null;
		
		return _markers[hitId];
	}
	
	protected void OnFriendsUpdated()
	{
		// Nothing is placed before Initialize runs or before the friends list has loaded.
		if(_levels == null) return;
		if(!ProgressKeeper.socialProgress.friendsLoaded)
			return;
		
		marker.recycler.FreeAll();
		
		List<SocialUser> friends = ProgressKeeper.socialProgress.friends;
		
		// Clear out the marker lists
		for(int n=0; n<_markers.Length; ++n)
			_markers[n].Clear();
		
		for(int n=0; n<friends.Count; ++n)
		{
			int w = friends[n].currentWorld;
			int t = friends[n].currentTower;
			
			// Uses the same flat index as UIMapManager.SnapCamera. An index past the last level is
			// clamped to it, so friends beyond the map stack on the final tile.
			for(int i=1; i < w; ++i)
			{
				t += ProgressKeeper.worldRegistry[i].towers.Length;
			}
			
			t = Mathf.Min(t, _levels.Count-1);
			
			// Each extra friend on one tile is shifted by multipleDisplacement; the third friend
			// is shifted by twice that amount.
			Vector3 pos = _levels[t].transform.position + markerOffset + _markers[t].Count * multipleDisplacement;
			UIMapMarker m = marker.GetNext(pos, Quaternion.identity) as UIMapMarker;
			
			m.SetFriend(friends[n]);
			
			_markers[t].Add(m);
		}
	}
	
	protected void OnLoggedOut()
	{
		marker.recycler.FreeAll();
		
		if(_markers != null)
			for(int n=0; n<_markers.Length; ++n)
				_markers[n].Clear();
	}
	
}
