/*
 * Map nodes and the dotted paths between them. Each element registers with its manager in Awake
 * and spawns a hidden highlight plus one path-point object per connection point. An element counts
 * as unlocked when it has no connections or when any connected element is passed. Refresh lights
 * the paths whose far element is passed, and MapUpdate drives the highlight pulse. Subclasses
 * override passed, pulsing, Refresh, Animate and CompareTo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MapConnection {

	public UIMapElement element;
	public Vector3[] points;
	public Vector3 normal;
	
	protected List<UIMapPathPoint> _pathPoints;
	
	public MapConnection () {
		
		points = new Vector3[0];
	}
	
	/// <summary>
	/// Points are spawned in reverse, so _pathPoints[0] sits at the last entry of points. This must
	/// run before Refresh or AnimateUnlockPath, because both read _pathPoints.
	/// </summary>
	public void CreatePoints (UIMapPathPoint prefab) {
		
		_pathPoints = new List<UIMapPathPoint>(points.Length);
		for (int i = points.Length-1; i >= 0; i--) {
			UIMapPathPoint point = UnityEngine.Object.Instantiate(prefab) as UIMapPathPoint;
			point.transform.position = points[i];
			point.transform.forward = normal;
			_pathPoints.Add(point);
		}
	}
	
	public void Refresh () {

		if (!element.passed) return;

		for (int i = 0; i < _pathPoints.Count; i++) {
			_pathPoints[i].Unlock();
		}
	}
	
	/// <summary>
	/// Each point's unlock is staggered by 0.1 s, so the path takes about points.Length * 0.1 s.
	/// That is the delay callers give the element's own unlock pop.
	/// </summary>
	public void AnimateUnlockPath (Action callback) {

		CallbackHelper helper = CallbackHelper.Get(callback, _pathPoints.Count);
		for (int i = 0; i < _pathPoints.Count; i++) {
			_pathPoints[i].AnimateUnlock(helper.Callback, i * 0.1f);
		}
	}
}

public class UIMapElement : MonoBehaviour, System.IComparable {
	
	public UIMapManager manager;
	
	public bool animateCentered;
	
	[HideInInspector] [SerializeField]
	public MapConnection[] connections;

	protected Transform _transform;

	protected Transform _levelHightlight; // the pulsing hightlight, or pseudo animation stuff
	
	[HideInInspector] [SerializeField]
	public bool snapToGround = true;

	public virtual bool pulsing {	get { return false; } }
	
	public virtual bool passed { get { return false; } }

	public virtual bool unlocked {	
		get {
			if (connections.Length == 0) return true;
			for (int i = 0; i < connections.Length; i++) {
				if (connections[i].element.passed) return true;
			}
			return false;
		}
	}
	
	public virtual int CompareTo(object obj) {
		
		return 0;
	}

	/// <summary>
	/// manager must already be assigned here. The highlight is placed 0.05 above the element,
	/// parented to it, and scaled to zero so it stays hidden until Pulse scales it.
	/// </summary>
	protected virtual void Awake () {

		manager.AddElement(this);
		
		_transform = transform;
		
		_levelHightlight = Instantiate(manager.levelHighlight,
		    _transform.position + new Vector3(0f, 0.05f, 0f), _transform.rotation) as Transform;
		_levelHightlight.parent = _transform;
		_levelHightlight.localScale = Vector3.zero;
		
		for (int i = 0; i < connections.Length; i++) {
			connections[i].CreatePoints(manager.pathPoint);
		}
	}
	
	public virtual void MapUpdate (float time) {
		
		if (pulsing) Pulse(time);
	}

	public virtual void Refresh () {
		
		for (int i = 0; i < connections.Length; i++) {
			connections[i].Refresh();
		}
	}
	
	public virtual void Animate (Action callback) {
		
	}
	
	/// <summary>
	/// Runs a one-second cycle: the scale eases from 1 to 1.25 in the first half and back in the
	/// second, while the highlight spins once about y every 1/0.15, about 6.7 s. For example, at
	/// time 2.25 the phase is 0.25, val is 1-0.5² = 0.75 and the scale is 1.1875, while the spin
	/// phase is 0.3375, about 121.5°.
	/// </summary>
	protected void Pulse (float time) {
		
		float pulseTime = time - Mathf.Floor(time);
		Vector3 max = new Vector3(1.25f, 1.25f, 1.25f);
		Vector3 scale;
		if (pulseTime < 0.5f) {
			float val = 1f - pulseTime * 2f;
			val = 1f - val * val;
			scale = Vector3.Lerp(Vector3.one, max, val);
		} else {
			float val = (pulseTime-0.5f) * 2f;
			val *= val;
			scale = Vector3.Lerp(max, Vector3.one, val);
		}
		time *= 0.15f;
		pulseTime = time - Mathf.Floor(time);
		Vector3 rotation = Vector3.Lerp(Vector3.zero, new Vector3(0f,360f,0f), pulseTime);
		_levelHightlight.localScale = scale;
		_levelHightlight.localEulerAngles = rotation;
	}
	
	/// <summary>
	/// Needs at least one connection. After one second it animates the first connection's path with
	/// no callback.
	/// </summary>
	protected IEnumerator DelayedAnimateUnlock () {
		
		yield return new WaitForSeconds(1f);
		connections[0].AnimateUnlockPath(null);
	}
}
