/*
 * Shows an unlock window with the penguin's name over a faded background. On continue, both hide,
 * and once the background has finished hiding the main menu opens the outfitter.
 */
using UnityEngine;

public class UIPenguinUnlock : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public _TEMP_MainMenu menu;

	public AnimateShownHidden window;
	public AnimateShownHiddenColor background;

	public tk2dTextMesh penguinName;

	//---------------------------------------
	// Functions
	//---------------------------------------

	public void Show(string name)
	{
		penguinName.text = name;
		penguinName.Commit();
		
		window.Show(null);
		background.Show(null);
	}

	public void OnContinueClicked()
	{
		window.Hide(null);
		background.Hide(menu.ShowOutfitter);
	}
}
