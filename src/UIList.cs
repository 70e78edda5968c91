/*
 * Scrolling list of generic items, each drawn by an element instantiated from a prefab under
 * _listTransform, which is the child that moves when scrolling. LateUpdate either follows the drag
 * (UpdateTouched) or coasts with ScrollTimer momentum and springs back with ScrollSpring when the
 * content runs past bounds, then rebuilds the click collider. OnPress and OnClick track the drag
 * and pick the element under the touch by its position along the list. Show and Hide stagger
 * animations of visible elements, snap the rest, and count completions through CallbackHelper
 * before OnShown or OnHidden runs the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class UIList <T> : UIListBase
{
	public GameObject elementPrefab;
	public Bounds bounds;
	public ListOrientation orientation;
	
	public float momentumTime;
	public float momentumDamp;
	
	public float animateElementDelay;
	
	public bool defaultHidden;
	public bool reverseHide;
	
	/// <summary>
	/// Distance along the list, in drag-plane units, past which a touch counts as a drag and
	/// cancels the element press.
	/// </summary>
	protected const float minClickTolerance = 0.3f;
	/// <summary>
	/// Seconds a touch must be held before the touched element shows its pressed state.
	/// </summary>
	protected const float minPressTolerance = 0.075f;
	
	//==============================================================================================
	// PROPERTIES
	//==============================================================================================
	
	protected List<T> _items;
	public List<T> items
	{
		get { return _items; }
	}
	
	protected Transform _listTransform;
	public Transform listTransform
	{
		get { return _listTransform; }
	}
	
	protected List<UIListElement <T>> _listElements;
	
	protected Transform _transform;
	
	protected BoxCollider _clickCollider;
	protected Bounds _contentBounds;
	
	protected bool _pressed = false;
	
	protected float _initialInputPosition;
	protected float _inputPosition;
	protected float _inputVelocity;
	
	protected ScrollTimer _timer;
	protected ScrollSpring _spring;
	
	protected Plane _dragPlane;
	
	protected UIListElement <T> _pressedElement;
	protected float _pressTime;
	
	
	protected Action _animateCallback;
	protected bool _animating;
	
	//==============================================================================================
	// INIT
	//==============================================================================================
	
	protected virtual void Awake ()
	{
		// create transform that moves with scrolling
		_listTransform = new GameObject("_listTransform").transform;
		_listTransform.parent = transform;
		// The list origin starts at the top edge for vertical lists and the left edge for
		// horizontal ones; SnapToTop restores the same spot.
		_listTransform.localPosition = (orientation == ListOrientation.VERTICAL)? new Vector3(0, bounds.max.y, 0) : new Vector3(bounds.min.x, 0, 0);
		_listTransform.gameObject.layer = gameObject.layer;
		
		// determine click area
		_clickCollider = gameObject.AddComponent<BoxCollider>();
		// Starts empty; PositionCollider sizes it every frame.
		_clickCollider.size = Vector3.zero;
		
		_transform = transform;
		
		// Plane through the list facing the camera side; GetInputPosition intersects the touch ray
		// with it.
		_dragPlane = new Plane(-_transform.forward, _transform.position);
		
		_timer = new ScrollTimer(momentumTime);
		// The spring is given the visible length of the list along its scrolling axis.
		_spring = new ScrollSpring((orientation == ListOrientation.VERTICAL)? bounds.size.y : bounds.size.x);
	}
	
	protected virtual IEnumerator Start ()
	{
		// Waits one frame before hiding, so the list stays active through its first frame.
		yield return 0;
		
		if(defaultHidden)
		{
			gameObject.SetActive(false);
		}
	}
	
	//==============================================================================================
	// UPDATE
	//==============================================================================================
	
	protected virtual void LateUpdate ()
	{
		float pos;
		
		if(!_pressed)
		{
			pos = UpdateUnTouched();
		}
		else
		{
			pos = UpdateTouched();
		}
		
		Vector3 lpos;
		
		if(orientation == ListOrientation.VERTICAL)
		{
			lpos = new Vector3(0, pos, 0);
		}
		else
		{
			lpos = new Vector3(pos, 0 , 0);
		}
		
		_listTransform.localPosition = lpos;
		
		PositionCollider();
	}
	
	protected float UpdateTouched ()
	{
		float touchPos = GetInputPosition();
		
		float overlap = BoundsOverlap();
		
		// Rubber-band effect: while content is past bounds, a finger move of 10 moves the list
		// only 5.
		float delta = touchPos - _inputPosition;
		if(overlap != 0)
		{
			delta *= 0.5f;
		}
		
		_inputPosition = touchPos;
		// Velocity per second scaled by momentumDamp; OnTouchStopped passes it to the momentum
		// timer on release.
		_inputVelocity = delta / Time.deltaTime * momentumDamp;
		
		// After the hold delay the element gets its pressed state once; Infinity stops it from
		// firing again during this touch.
		if(_pressTime < Time.time)
		{
			_pressTime = Mathf.Infinity;
			
			if(_pressedElement != null)
			{
				_pressedElement.OnPress(true);
			}
		}
		
		if(_pressedElement != null)
		{
			float movement = Mathf.Abs(_initialInputPosition - touchPos);
			
			// Moving too far from the first touch turns the press into a drag, and clearing the
			// element means the release won't click it.
			if(movement > minClickTolerance)
			{
				_pressedElement.OnPress(false);
				_pressedElement = null;
			}
		}
		
		float pos = (orientation == ListOrientation.VERTICAL)? _listTransform.localPosition.y : _listTransform.localPosition.x;
		
		return pos + delta;
	}
	
	protected float UpdateUnTouched ()
	{
		float overlap = BoundsOverlap();
		
		float pos;
		if(orientation == ListOrientation.VERTICAL)
		{
			pos = _listTransform.localPosition.y;
		}
		else
		{
			pos = _listTransform.localPosition.x;
		}
		
		// Momentum coasting; as soon as the content runs past bounds the remaining velocity is
		// handed to the spring.
		if(!_timer.finished)
		{	
			_timer.Update();
			
			pos = _timer.position;
			
			if(overlap != 0)
			{
				_spring.Start(_timer.velocity);
				_timer.Stop();
			}
		}
		else if(_spring.active)
		{
			// The spring works in overlap space, pulling the overlap toward 0, and its step is
			// added to the list position.
			_spring.position = overlap;
			_spring.target = 0;
			
			_spring.Update();
			
			pos += _spring.delta;
		}
		
		return pos;
	}
	
	//==============================================================================================
	// ACTIONS
	//==============================================================================================
	
	public virtual void Initialize (List<T> listItems)
	{
		_items = listItems;
		
		// Elements keep the same indices as their items.
		_listElements = new List<UIListElement <T>>(_items.Count);
		
		for(int i = 0; i < _items.Count; i ++)
		{
			CreateElement(i);
		}
		
		UpdateElementPositions();
	}
	
	public override void Refresh ()
	{
		// Matches the element count to the current item count: with 5 elements and 3 items,
		// elements 3 and 4 are deleted and RemoveRange(3, 2) drops them.
		if(_items.Count > _listElements.Count)
		{
			int count = _listElements.Count;
			
			for(int i = count; i < _items.Count; i ++)
			{
				CreateElement(i);
			}
		}
		else if(_items.Count < _listElements.Count)
		{
			for(int i = _items.Count; i < _listElements.Count; i ++)
			{
				_listElements[i].Delete();
			}
			
			_listElements.RemoveRange(_items.Count, _listElements.Count - _items.Count);
		}
		
		for(int i = 0; i < _listElements.Count; i ++)
		{
			_listElements[i].Refresh();
		}
		
		UpdateElementPositions();
	}
	
	public override void UpdateElementPositions ()
	{
		bool useVerticalOrientation = orientation == ListOrientation.VERTICAL;
		
		// Stacks elements from the list origin down or to the right, centring each one half its
		// size past the previous edge. Heights 2 and 4 give centres at -1 and -4 and end at -6.
		Vector3 pos = (useVerticalOrientation)? new Vector3(bounds.center.x, 0, bounds.center.z) : new Vector3(0, bounds.center.y, bounds.center.z);
		
		for(int i = 0; i < _listElements.Count; i ++)
		{
			Bounds eb = _listElements[i].contentBounds;
			
			if(useVerticalOrientation)
			{
				pos.y -= eb.extents.y;
			}
			else
			{
				pos.x += eb.extents.x;	
			}
			
			_listElements[i].CenterToPosition(pos);
			
			if(useVerticalOrientation)
			{
				pos.y -= eb.extents.y;
			}
			else
			{
				pos.x += eb.extents.x;
			}
		}
		
		// Content length is the distance the stacking walked, 6 in the example above;
		// PositionCollider sets the centre.
		_contentBounds.size = (useVerticalOrientation)? new Vector3(bounds.size.x, -pos.y, 1) : new Vector3(pos.x, bounds.size.y, 1);
		
		PositionCollider();
	}
	
	public override void Show (Action callback)
	{
		// Expects one report per element; OnShown runs after the last one.
		CallbackHelper cb = CallbackHelper.Get(OnShown, _listElements.Count);
		
		_animateCallback = callback;
		gameObject.SetActive(true);
		_animating = true;
		// Snapping first makes the visibility checks below use the starting scroll position.
		SnapToTop();
		// With no elements nothing reports in, so the count is met here.
		if(_listElements.Count == 0) cb.Callback();
		int visibleCount = 0;
		for(int i = 0; i < _listElements.Count; i ++)
		{
			if(_listElements[i].CheckVisible(_listTransform))
			{
				// Only visible elements animate, staggered by their order among visible ones: the
				// third visible waits 2 × animateElementDelay.
				_listElements[i].ShowDelayed(cb.Callback, visibleCount * animateElementDelay);
				visibleCount ++;
			}
			else
			{
				_listElements[i].SnapShow();
				cb.Callback();
			}
		}
	}
	
	public override void Hide (Action callback)
	{
		CallbackHelper cb = CallbackHelper.Get(OnHidden, _listElements.Count);
		
		_animateCallback = callback;
		_animating = true;
		// Unlike Show, hiding keeps the current scroll position and does not activate the object.
		if(_listElements.Count == 0) cb.Callback();
		int visibleCount = 0;
		if(!reverseHide)
		{
			for(int i = 0; i < _listElements.Count; i ++)
			{
				if(_listElements[i].CheckVisible(_listTransform))
				{
					_listElements[i].HideDelayed(cb.Callback, visibleCount * animateElementDelay);
					visibleCount ++;
				}
				else
				{
					_listElements[i].SnapHide();
					cb.Callback();
				}
			}
		}
		else
		{
			// Reverse hide starts the stagger from the last element.
			for(int i = _listElements.Count - 1; i >= 0; i --)
			{
				if(_listElements[i].CheckVisible(_listTransform))
				{
					_listElements[i].HideDelayed(cb.Callback, visibleCount * animateElementDelay);
					visibleCount ++;
				}
				else
				{
					_listElements[i].SnapHide();
					cb.Callback();
				}
			}
		}
	}
	
	public override void SnapShow ()
	{
		gameObject.SetActive(true);
		for(int i = 0; i < _listElements.Count; i ++)
		{
			_listElements[i].SnapShow();
		}
	}
	
	public override void SnapHide ()
	{
		// Snapping goes around the callbacks, so _animating and _animateCallback are left as they
		// are.
		gameObject.SetActive(false);
		for(int i = 0; i < _listElements.Count; i ++)
		{
			_listElements[i].SnapHide();
		}
	}
	
	public virtual void SnapToTop ()
	{
		_listTransform.localPosition = (orientation == ListOrientation.VERTICAL)? 
			new Vector3(0, bounds.max.y, 0) : new Vector3(bounds.min.x, 0, 0);
	}
	
	//==============================================================================================
	// INPUT
	//==============================================================================================
	
	protected virtual void OnPress (bool press)
	{
		// Only the first touch drives the list.
		if(InputManager.currentTouchIndex != 0)
		{
			return;
		}
		
		// New presses are ignored while animating, but releases still go through.
		if(_animating && press)
		{
			return;
		}
		
		if(_pressed == press)
		{
			return;
		}
		
		_pressed = press;
		
		
		if(_pressed)
		{
			// Stopping momentum and spring lets the list follow the finger from where it is now.
			_timer.Stop();
			_spring.Stop();
			
			_inputPosition = GetInputPosition();
			_initialInputPosition = _inputPosition;
			
			_pressedElement = PressedElement(_inputPosition);
			
			_pressTime = Time.time + minPressTolerance;
		}
		else
		{
			if(_pressedElement != null)
			{
				_pressedElement.OnPress(false);
			}
			// Releasing without a click still starts momentum or the spring-back.
			OnTouchStopped();
		}
	}
	
	protected virtual void OnClick ()
	{
		if(InputManager.currentTouchIndex != 0)
		{
			return;
		}
		
		if(!_pressed)
		{
			return;
		}
			
		// Clearing _pressed here makes the matching OnPress(false) return early, so the release
		// logic runs only once.
		_pressed = false;
		
		if(_pressedElement != null)
		{
			_pressedElement.OnClick();
		}
		OnTouchStopped();
	}
	
	
	//==============================================================================================
	// MOMENTUM UTILITY
	//==============================================================================================
	
	protected void CreateElement (int index)
	{
		UIListElement <T> newElement = (GameObject.Instantiate(elementPrefab) as GameObject).GetComponent<UIListElement <T>>();
		_listElements.Add(newElement);
		
		newElement.transform.parent = _listTransform;
		
		newElement.Initialize(this, index);
	}
	
	protected float BoundsOverlap ()	
	{
		float contentMin;
		float contentMax;
		float clickMin;
		float clickMax;
		
		if(orientation == ListOrientation.VERTICAL)
		{
			contentMin = _contentBounds.min.y;
			contentMax = _contentBounds.max.y;
			
			clickMin = bounds.min.y;
			clickMax = bounds.max.y;
		}
		else
		{
			contentMin = _contentBounds.min.x;
			contentMax = _contentBounds.max.x;
			
			clickMin = bounds.min.x;
			clickMax = bounds.max.x;
		}
		
		float contentSize = contentMax - contentMin;
			
		float clickSize = clickMax - clickMin;
		
		// Gaps between the view edges and the content edges along the scroll axis.
		float underMinDistance = clickMin - contentMin;
		float overMaxDistance = clickMax - contentMax;
		
		// Content shorter than the view aligns one edge: vertical lists use the top gap for both,
		// horizontal lists the left gap, and the result is minus that gap. View top 5 with content
		// top 3 gives -2.
		if(contentSize < clickSize)
		{
			if(orientation == ListOrientation.VERTICAL)
			{
				underMinDistance = overMaxDistance;
			}
			else
			{
				overMaxDistance = underMinDistance;
			}
		}
		
		// Each term keeps only a gap where the content fails to reach a view edge, so the result
		// is 0 while the content covers the view and its sign gives the direction to pull.
		underMinDistance = -Mathf.Min(underMinDistance, 0);
		overMaxDistance = -Mathf.Max(overMaxDistance, 0);
		
		return underMinDistance + overMaxDistance;
	}
	
	protected float GetInputPosition ()
	{
		Ray ray = InputManager.inputs[0].hudRay;
		
		float distance;
		_dragPlane.Raycast(ray, out distance);
			
		Vector3 startPosition = ray.GetPoint(distance);
		
		return (orientation == ListOrientation.VERTICAL)? startPosition.y : startPosition.x;
	}
	
	protected void OnTouchStopped ()
	{
		float overlap = BoundsOverlap();
		
		if(overlap != 0)
		{
			_spring.Start(0);
			_timer.Stop();
		}
		else
		{
			// Within bounds, coasting starts from the current position with the last drag
			// velocity.
			float pos = (orientation == ListOrientation.VERTICAL)? _listTransform.localPosition.y : _listTransform.localPosition.x;
			_timer.Start(pos, _inputVelocity);
			_spring.Stop();
		}
	}
	
	protected void PositionCollider()
	{
		if(orientation == ListOrientation.VERTICAL)
		{
			// Vertical content hangs below the list origin and horizontal content extends right of
			// it.
			_contentBounds.center = _listTransform.localPosition
			                + new Vector3(0, -_contentBounds.size.y * 0.5f, 0) 
			                + new Vector3(bounds.center.x, 0.0f, 0.0f);
		}
		else
		{
			_contentBounds.center = _listTransform.localPosition
			                + new Vector3(_contentBounds.size.x * 0.5f, 0.0f, 0.0f)
			                + new Vector3(0.0f, bounds.center.y, 0.0f);
		}
		
		// The collider is the overlap of content and view, so touches register only where elements
		// can be seen.
		Vector3 collMin = Vector3.Max(_contentBounds.min, bounds.min);
		Vector3 collMax = Vector3.Min(_contentBounds.max, bounds.max);
		
		_clickCollider.size = collMax - collMin;
		_clickCollider.center = collMin + _clickCollider.size * 0.5f;
	}
	
	protected void OnHidden ()
	{
		// Only hiding deactivates the object, after every element has reported.
		gameObject.SetActive(false);
		_animating = false;
		if(_animateCallback != null)
		{
			_animateCallback();
		}
		_animateCallback = null;
	}
	
	protected UIListElement <T> PressedElement (float touch)
	{
		bool isVertOrient = orientation == ListOrientation.VERTICAL;
		float local;
		
		if(isVertOrient)
		{
			// Touch offset from the list origin along the scroll axis.
			local = touch - _listTransform.position.y;
		}
		else
		{
			local = touch - _listTransform.position.x;
		}
		
		UIListElement <T> hit = null;
		float last = 0;
		
		// Walks the elements adding up their sizes until the running edge passes the touch.
		// Heights 2 and 4 with the touch at -3 pick the second element; a touch past the end
		// returns null.
		for(int i = 0; i < _listElements.Count; i ++)
		{
			if(isVertOrient)
			{
				last -= _listElements[i].contentBounds.size.y;
				
				if(last < local)
				{
					hit = _listElements[i];
					break;
				}
			}
			else
			{
				last += _listElements[i].contentBounds.size.x;
				
				if(last > local)
				{
					hit = _listElements[i];
					break;
				}
			}
		}
		
		return hit;
	}
	
	protected void OnShown ()
	{
		_animating = false;
		if(_animateCallback != null)
		{
			_animateCallback();
		}
		_animateCallback = null;
	}
}
