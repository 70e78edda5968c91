/*
 * Animates the recap rays. Three layers spin about z at their own rates, while the inner rays and
 * the glow pulse in scale, the glow at a quarter of the speed.
 */
using UnityEngine;

public class UIRecapRays : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Transform bgRays;
	public Transform innerRays;
	public Transform glow;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Update()
	{
		bgRays.Rotate(Vector3.forward, 90f * Time.deltaTime);
		innerRays.Rotate(Vector3.forward, -135f * Time.deltaTime);
		glow.Rotate(Vector3.forward, 45 * Time.deltaTime);
		
		innerRays.localScale = ScaleLerp(Time.time);
		glow.localScale = ScaleLerp(Time.time * 0.25f);
	}

	protected Vector3 ScaleLerp(float time)
	{
		Vector3 maxScale = new Vector3(1.25f, 1.25f, 1.25f);

		// Only the fractional part of the time counts, so the pulse repeats every unit. In the
		// first half it eases from 1 to 1.25, and in the second half it eases back to 1. For
		// example, a fraction of 0.25 gives t = 1 - 0.5 * 0.5 = 0.75 and a scale of 1.1875.
		float scaleLerp = time - Mathf.Floor(time);
		Vector3 scale;
		if(scaleLerp < 0.5f)
		{
			float t = 1.0f - (scaleLerp * 2.0f);
			t = 1.0f - t * t;
			scale = Vector3.Lerp(Vector3.one, maxScale, t);
		}
		else
		{
			float t = (scaleLerp - 0.5f) * 2.0f;
			t *= t;
			scale = Vector3.Lerp(maxScale, Vector3.one, t);
		}
		
		return scale;
	}
}
