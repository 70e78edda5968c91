/*
 * Base for saved objects that can be picked up. Grab detaches the object and turns off its
 * collider, and Trail moves it while held. Drop animates it back to the parent and pose recorded
 * after loading. Free and FreeActive are ignored while it is held.
 */
using UnityEngine;
using System.Collections;

public class BankableObject : SaveableObject 
{
	protected Transform _defaultParent;
	protected Vector3 _defaultPosition;
	protected Quaternion _defaultRotation;
	
	protected bool _collected;
	
	public override void Free()
	{
		if(_collected)
			return;
		
		base.Free();
	}
	
	public override void FreeActive()
	{
		if(_collected)
			return;
		
		base.FreeActive();
	}
	
	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);
		
		_collected = false;
		// The home parent and local pose are captured here, after loading, and Drop returns to
		// them.
		_defaultParent = _transform.parent;
		
		_defaultPosition = _transform.localPosition;
		_defaultRotation = _transform.localRotation;
	}
	
	public virtual void Grab()
	{
		_transform.parent = null;
		collider.enabled = false;
		_collected = true;
		
		_transform.rotation = Quaternion.identity;
	}
	
	public virtual void Drop()
	{
		_collected = false;
		
		StartCoroutine(AnimateToStart());
	}
	
	public virtual void Trail(Vector3 pos)
	{
		_transform.position = pos;
	}
	
	public virtual void Bank()
	{
		return;
	}
	
	protected virtual IEnumerator AnimateToStart()
	{
		_transform.parent = null;
		Vector3 startPos = _transform.position;
		Quaternion startRot = _transform.rotation;
	
		float t = 0.0f;
		float distance = (_defaultParent == null) ? Vector3.Distance(_transform.position, _defaultPosition) : Vector3.Distance(_defaultParent.InverseTransformPoint(_transform.position), _defaultPosition);
		// Moves at ten units per second, capped at 0.75 s; for example, a distance of 5 takes 0.5
		// s.
		float duration = Mathf.Min(distance / 10.0f, 0.75f);
				
		while(t < duration)
		{
			Vector3 endPos;
			Quaternion endRot;
			
			// The target is recomputed every frame, so a moving parent is still followed.
			if(_defaultParent != null)
			{
				endPos = _defaultParent.TransformPoint(_defaultPosition);
				endRot = _defaultParent.rotation * _defaultRotation;
			}
			else
			{
				endPos = _defaultPosition;
				endRot = _defaultRotation;
			}
			
			_transform.position = Vector3.Lerp(startPos, endPos, t / duration);
			_transform.rotation = Quaternion.Lerp(startRot, endRot, t / duration);
			t += Time.deltaTime;
			
			yield return 0;
		}
		
		_transform.parent = _defaultParent;
		_transform.localPosition = _defaultPosition;
		_transform.localRotation = _defaultRotation;
		
		// The collider comes back about 1.5 s after the return began, however long the return
		// took.
		yield return new WaitForSeconds(1.5f - duration);
		
		collider.enabled = true;
	}
}
