/*
 * Spins the shell 90 degrees per second about z and pulses its scale between 1 and 1.15 twice a
 * second.
 */
using UnityEngine;

public class PowerBeakEffect : AnimateShownHidden
{
	public Transform shell;
	
	void Update()
	{
		shell.Rotate(Vector3.forward, 90 * Time.deltaTime);
		float diff = Time.time * 2;
		// This is the fraction of time × 2: in the first half the shell grows, in the second half
		// it shrinks, each half eased.
		diff -= Mathf.Floor(diff);
		Vector3 maxScale = new Vector3(1.15f, 1.15f, 1.15f);
		if( diff < 0.5f )
		{
			diff *= 2;
			diff = GoKitLiteEasing.Quadratic.EaseInOut(diff, 1f);
			shell.localScale = Vector3.Lerp(Vector3.one, maxScale, diff);
		}
		else
		{
			diff = (diff-0.5f) * 2;
			diff = GoKitLiteEasing.Quadratic.EaseInOut(diff, 1f);
			shell.localScale = Vector3.Lerp(maxScale, Vector3.one, diff);
		}
	}
}
