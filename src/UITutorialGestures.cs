using UnityEngine;

/// <summary>
/// Shows the swipe hints that TutorialGesture objects ask for as the clock passes them. Hints are
/// allowed while a penguin is playing and stopped when it dies, since the clock runs on while the
/// dead penguin waits and would pass the gestures ahead.
/// </summary>
public class UITutorialGestures : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UITutorialGestures instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	/// <summary>
	/// One hint per GestureType, in the enum's order.
	/// </summary>
	public AnimateShownHidden[] gestures;
	/// <summary>
	/// Seconds a hint stays up.
	/// </summary>
	public float showTime = 2f;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _allowed;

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

	public void AllowGestures()
	{
		_allowed = true;
	}

	/// <summary>
	/// Hints already up are hidden.
	/// </summary>
	public void StopGestures()
	{
		_allowed = false;
		HideAll();
	}

	/// <summary>
	/// One hint at a time: a new one replaces the one up.
	/// </summary>
	public void ShowGesture(GestureType type)
	{
		if(!_allowed) return;
		
		HideAll();
		AnimateShownHidden gesture = gestures[(int)type];
		gesture.Show(() => gesture.HideDelayed(null, showTime));
	}

	protected void HideAll()
	{
		for(int i = 0; i < gestures.Length; ++i)
		{
			if(gestures[i].shown)
				gestures[i].Hide(null);
		}
	}
}
