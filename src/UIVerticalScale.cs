/*
 * At start, stretches the object vertically to match the screen's aspect and shifts it down by
 * half the added height.
 */
using UnityEngine;

public class UIVerticalScale : MonoBehaviour 
{
	public float height = 9f;
	public float heightWidthRatio = 9f/16f;
	
	void Start()
	{
		Vector3 localScale = transform.localScale;
		// At 1024x768, 0.75 over 0.5625 gives 1.33, so a height of 9 becomes 12 and the object
		// moves down 1.5 times its y scale.
		float aspect = (float)Screen.height / Screen.width;
		Vector3 ratioScale = new Vector3(1f, aspect / heightWidthRatio, 1f);
		Vector3 offset = new Vector3(0f, (ratioScale.y * height - height) * localScale.y * 0.5f, 0f);
		transform.localScale = Vector3.Scale(localScale, ratioScale);
		transform.localPosition -= offset;
	}
}
