using UnityEngine;

/// <summary>
/// The clothing info panel under the collector set list; UICollectorSetList ends its own bounds at
/// the top of this panel's content.
/// </summary>
public class UIClothingInfo : MonoBehaviour
{
	/// <summary>
	/// Extent of the panel's content in its own space.
	/// </summary>
	public Bounds contentBounds;
}
