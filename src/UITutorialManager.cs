using UnityEngine;

/// <summary>
/// Shows one tutorial message at a time in a speech bubble placed at a viewport point of the HUD
/// camera (InputManager.hudCamera). A tap on the dismiss button (sending Dismiss to this object)
/// hides it, and once hidden the message's callback runs, which may show the next message.
/// </summary>
public class UITutorialManager : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UITutorialManager instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	/// <summary>
	/// Parent of the bubble, moved to the message's point; the bubble animates below it.
	/// </summary>
	public Transform anchor;
	public AnimateShownHidden bubble;
	public tk2dTextMesh text;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _showing;
	protected System.Action _callback;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	/// <summary>
	/// The bubble keeps the anchor's depth.
	/// </summary>
	public void ShowMessage(string message, Vector2 viewportPosition, System.Action callback)
	{
		_showing = true;
		_callback = callback;
		
		text.text = message;
		text.Commit();
		
		Vector3 position = InputManager.hudCamera.ViewportToWorldPoint(new Vector3(viewportPosition.x, viewportPosition.y, 0f));
		position.z = anchor.position.z;
		anchor.position = position;
		
		bubble.Show(null);
	}

	/// <summary>
	/// Sent by the dismiss button; ignored when no message is up.
	/// </summary>
	public void Dismiss()
	{
		if(!_showing) return;
		
		_showing = false;
		System.Action callback = _callback;
		_callback = null;
		bubble.Hide(callback);
	}
}
