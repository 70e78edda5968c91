/*
 * Multiplies all three local scale axes once in Awake by targetCamera.orthographicSize over
 * defaultHeight.
 */
using UnityEngine;

public class InverseCameraScale : MonoBehaviour
{
	public Camera targetCamera;
	public float defaultHeight;
	
	void Awake()
	{
		float scaleAdjust = targetCamera.orthographicSize / defaultHeight;
		transform.localScale *= scaleAdjust;
	}
}
