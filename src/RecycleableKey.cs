/*
 * Key object that is flung and spun when recycled, then freed one second later.
 */
using System;
using System.Collections;
using UnityEngine;

public class RecycleableKey : RecycleableObject
{
	protected Rigidbody _rigidbody;

	protected override void Awake()
	{
		base.Awake();
		this._rigidbody = base.rigidbody;
	}

	public override void OnRecycled()
	{
		base.OnRecycled();
		// The impulse pushes left by 2 to 8 and up by 1 to 3, with a z spin between 100 and 150.
		this._rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-2f, -8f), UnityEngine.Random.Range(1f, 3f), 0f), ForceMode.Impulse);
		this._rigidbody.AddTorque(new Vector3(0f, 0f, UnityEngine.Random.Range(100f, 150f)), ForceMode.Impulse);
		base.StartCoroutine(this.DelayedFree());
	}

	protected IEnumerator DelayedFree()
	{
		yield return new WaitForSeconds(1f);
		this.Free();
		yield break;
	}
}
