/*
 * Holds references to an animated background colour and animated rays.
 */
using UnityEngine;

public class RecapBackground : MonoBehaviour
{
	public AnimateShownHiddenColor background;

	public AnimateShownHidden rays;
}
