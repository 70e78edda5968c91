/*
 * Lets the player rename the penguin with the on-screen keyboard. A click opens the keyboard and
 * shows a blocker, and each frame the typed text is polled and capped. When the keyboard reports
 * done, the name goes into the text mesh and is passed to the outfits menu.
 */
using UnityEngine;

public class UIPenguinName : AnimateShownHiddenText
{

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public UIOutfitsMenu menu;
	public GameObject blocker;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected TouchScreenKeyboard _keyboard;

	//---------------------------------------
	// Functions
	//---------------------------------------

	protected override void Awake()
	{
		base.Awake();
		
		// The blocker starts hidden, so it only covers the screen while a keyboard is open.
		blocker.SetActive(false);
	}
	
	void Update()
	{
		if(_keyboard == null) return;
		
		string text = _keyboard.text;
		
		// Text of 15 or more characters is cut to its first 14. For example, 16 typed characters
		// become 14, so a name never exceeds 14 characters.
		if(text.Length >= 15)
		{
			text = text.Remove(14);
			_keyboard.text = text;
		}
		
		if(_keyboard.done)
		{
			textMesh.text = _keyboard.text;
			textMesh.Commit();
			
			blocker.SetActive(false);
			// Clearing the keyboard stops the polling and lets OnClick open a new one.
			_keyboard = null;
			
			menu.SetName(textMesh.text);
		}
	}
	
	void OnClick()
	{
		if(_keyboard != null) return;
		
		blocker.SetActive(true);
		_keyboard = new TouchScreenKeyboard(textMesh.text, TouchScreenKeyboardType.ASCIICapable, false, false, false, false, string.Empty);
	}
}
