using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled ring of distortion that spreads from where a platform broke: it grows from nothing to
/// endScale over duration, then frees itself.
/// </summary>
public class Shockwave : RecycleableObject
{
	public float duration = 0.5f;
	public float endScale = 8f;

	public override void OnRecycled()
	{
		base.OnRecycled();
		// A wave taken back from the pool before it ended starts over.
		StopAllCoroutines();
		StartCoroutine(Spread());
	}

	protected IEnumerator Spread()
	{
		float time = 0f;
		while (time < duration)
		{
			_transform.localScale = Vector3.one * (endScale * time / duration);
			yield return null;
			time += Time.deltaTime;
		}
		Free();
	}
}
