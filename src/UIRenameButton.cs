/*
 * Renames a given penguin with the on-screen keyboard and shows its name. Show binds the penguin
 * and fills the label. A click opens the keyboard with the current name, and when Update finds it
 * done, the typed text becomes the penguin's name and the label is refreshed.
 */
using UnityEngine;

public class UIRenameButton : MonoBehaviour {
	
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public tk2dTextMesh nameText;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected TouchScreenKeyboard _keyboard;

	protected UIPenguin _penguin;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Update()
	{
		if(_keyboard != null && _keyboard.done)
		{
			_penguin.penguinName = _keyboard.text;

			_keyboard = null;
			
			// The label reads back penguinName, so it shows whatever that property stores.
			nameText.text = _penguin.penguinName;
			nameText.Commit();
		}
	}
	
	void OnClick()
	{
		_keyboard = TouchScreenKeyboard.Open(_penguin.penguinName, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty);
	}

	public void Show(UIPenguin p = null)
	{
		gameObject.SetActive(true);
		// Without a penguin the button only becomes visible and keeps any penguin bound earlier.
		if(p == null)
		{
			return;
		}
		
		_penguin = p;

		nameText.text = _penguin.penguinName;
		nameText.Commit();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
