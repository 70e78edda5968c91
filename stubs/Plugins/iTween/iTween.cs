// Stand-in for iTween (only DrawPath, an editor gizmo; plain).
using UnityEngine;

/// <summary>
/// The one iTween call the game makes: drawing a path in the editor's scene view.
/// </summary>
public class iTween
{
	/// <summary>
	/// Would draw a curve through the points; there is no scene view, so nothing is drawn.
	/// </summary>
	public static void DrawPath(Vector3[] path, Color color)
	{
	}
}
