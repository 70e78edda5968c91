/*
 * Spins the spiral one full turn per second, negatively, about its forward axis.
 */
using UnityEngine;

public class MagnetEffect : AnimateShownHidden
{
	public Transform spiral;

	private void Update()
	{
		spiral.Rotate(Vector3.forward, -360f * Time.deltaTime);
	}
}
