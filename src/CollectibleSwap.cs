using UnityEngine;

/// <summary>
/// A pickup with a placeholder, swapObject, that stands in for it until the level decides what it
/// shows (BonusLetter hides it once a letter is picked). The placeholder comes back when the
/// object returns to its pool.
/// </summary>
public class CollectibleSwap : Collectible
{
	public GameObject swapObject;

	public override void OnFree()
	{
		base.OnFree();

		if (swapObject != null)
			swapObject.SetActive(true);
	}
}
