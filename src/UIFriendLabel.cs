using UnityEngine;

/// <summary>
/// A friend's name on the map: it follows its level like the other map labels (UpdatePosition) and
/// fades with them.
/// </summary>
public class UIFriendLabel : UIMapLabel
{
	public tk2dTextMesh text;

	/// <summary>
	/// Sets the text's alpha, from 0 (hidden) to 1 (shown), as the map labels' fade value goes.
	/// </summary>
	public void Fade(float value)
	{
		Color c = text.color;
		c.a = value;
		text.color = c;
	}
}
