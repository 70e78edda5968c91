// Stand-in for 2D Toolkit's tk2dBaseSprite (a plain data holder).
using UnityEngine;

/// <summary>
/// The base of the sprite components. It keeps its colour; nothing is drawn.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	protected Color _color = new Color(1, 1, 1, 1);

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}
}
