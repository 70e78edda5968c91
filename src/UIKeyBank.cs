using UnityEngine;

/// <summary>
/// Shows the player's keys (ProgressKeeper.keys). The count follows ProgressKeeper.keysChanged;
/// the display comes in at the end of a tower and briefly when a door uses up a key.
/// </summary>
public class UIKeyBank : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIKeyBank instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden display;
	public tk2dTextMesh countText;
	/// <summary>
	/// Seconds the display stays after a key is used.
	/// </summary>
	public float useShowTime = 1.5f;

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
		
		ProgressKeeper.keysChanged += SetText;
		SetText();
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
		
		ProgressKeeper.keysChanged -= SetText;
	}

	public void Show(System.Action callback)
	{
		SetText();
		display.Show(callback);
	}

	/// <summary>
	/// The key is already taken from ProgressKeeper by the door; this shows the lowered count.
	/// </summary>
	public void UseKey()
	{
		SetText();
		
		if(!display.shown)
			display.Show(() => display.HideDelayed(null, useShowTime));
	}

	protected void SetText()
	{
		countText.text = ProgressKeeper.keys.ToString();
		countText.Commit();
	}
}
