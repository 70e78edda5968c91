// Stand-in for 2D Toolkit's tk2dTextMesh (a plain data holder).
using UnityEngine;

/// <summary>
/// A text label. It keeps its text and colour; nothing is drawn.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField]
	protected string _text = "";
	[SerializeField]
	protected Color _color = new Color(1, 1, 1, 1);

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>
	/// Would rebuild the mesh from text and colour; there is no mesh to build.
	/// </summary>
	public void Commit()
	{
	}
}
