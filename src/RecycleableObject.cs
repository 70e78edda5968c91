/*
 * Base for pooled scene objects. CreateRecycler turns an object into a pool source, and the
 * ObjectRecycler hands each pooled copy its recycler, source and list node through OnAdd. GetNext
 * asks the recycler for a free copy and positions it, and Free or FreeActive hand a copy back.
 * CreateRecycler must run on the source before GetNext, Free or FreeActive, because they all go
 * through _recycler.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecycleableObject : MonoBehaviour {
	
	/// <summary>
	/// Initial pool size used by the parameterless CreateRecycler.
	/// </summary>
	public int recycleableCount;

	// this object's recycler
	protected ObjectRecycler _recycler;
	public ObjectRecycler recycler {get{return _recycler;}}
	
	// which prefab was this object created by
	protected RecycleableObject _original;
	public RecycleableObject original {get{return _original;}}
	
	// the node in the free objects
	protected LinkedListNode<RecycleableObject> _recyclerNode;
	public LinkedListNode<RecycleableObject> recyclerNode {get{return _recyclerNode;}}
	
	/// <summary>
	/// Filled in Awake. Until then SetActive does nothing and OnFree returns early, and GetNext
	/// cannot position the object.
	/// </summary>
	protected GameObject _gameObject;
	protected Transform _transform;
	
	protected virtual void Awake()
	{
		_transform = transform;
		_gameObject = gameObject;
	}

	public virtual void CreateRecycler(bool allowNew = true)
	{
		CreateRecycler(recycleableCount, allowNew);
	}

	public virtual void CreateRecycler(int initialCount, bool allowNew = true)
	{
		// An existing pool is kept, so repeated calls never resize it or change allowNew.
		if (_recycler != null) {
			return;
		}
		
		_recycler = new ObjectRecycler(this, initialCount, allowNew);
		_original = this;
	}
	
	public virtual void DestroyRecycler()
	{
		// Clears only this object's references; no pooled copies are touched.
		_recycler = null;
		_original = null;
	}

	public virtual void OnAdd(ObjectRecycler r, RecycleableObject prefab, LinkedListNode<RecycleableObject> node) {
		_recycler = r;
		_original = prefab;
		_recyclerNode = node;
	}
	
	public virtual void OnRecycled() {
		SetActive(true);
	}
	
	public virtual void OnFree() {
		if (_transform == null) return;
		
		_transform.parent = null;
		// A freed copy is unparented and parked far from the scene instead of being destroyed.
		_transform.position = new Vector3(-1000,-1000,-1000);
	}

	public virtual void SetActive(bool a) {
		if (_gameObject == null) {
			return;
		}
		
		// Skips the engine call when the object is already in the requested state.
		if (_gameObject.activeSelf == a) {
			return;
		}
	
		_gameObject.SetActive(a);
	}
	
	public virtual void Free() {
		_recycler.FreeObject(this);
	}

	public virtual void FreeActive() {
		_recycler.FreeObjectActive(this);
	}

	public RecycleableObject GetNext() {
		return _recycler.nextFree;
	}
	
	public RecycleableObject GetNext(Vector3 position) {
		RecycleableObject o = _recycler.nextFree;
		o._transform.position = position;
	
		return o;
	}
	
	public RecycleableObject GetNext(Vector3 position, Quaternion rotation) {
		RecycleableObject o = _recycler.nextFree;
		o._transform.position = position;
		o._transform.rotation = rotation;
	
		return o;
	}

	public RecycleableObject GetNext(Transform parent) {
		RecycleableObject o = _recycler.nextFree;
		o._transform.parent = parent;
		
		return o;
	}
	
	public RecycleableObject GetNext(Transform parent, Vector3 localPosition, Quaternion localRotation)
	{
		RecycleableObject o = _recycler.nextFree;
		// The parent is set before the local pose, so localPosition and localRotation are relative
		// to the new parent.
		o._transform.parent = parent;
		o._transform.localPosition = localPosition;
		o._transform.localRotation = localRotation;
		
		return o;
	}
}
