using UnityEngine;

/// <summary>
/// A penguin shown in the menu that can be renamed (UIRenameButton): its name is the name of the
/// wardrobe outfit at outfitIndex, saved when changed.
/// </summary>
public class UIPenguin : MonoBehaviour
{
	public int outfitIndex;
	
	public string penguinName
	{
		get { return ProgressKeeper.wardrobe.outfits[outfitIndex].name; }
		set
		{
			ProgressKeeper.wardrobe.outfits[outfitIndex].name = value;
			ProgressKeeper.wardrobe.SaveProgress(true);
		}
	}
}
