/*
 * Keeps one play button reachable through the static instance. A later copy removes its own
 * component on wake, and the instance is cleared only when the registered button is destroyed.
 */
using UnityEngine;

public class UIPlayButton : AnimateShownHidden {

	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIPlayButton instance { get; protected set; }

	//---------------------------------------
	// Functions
	//---------------------------------------

	protected override void Awake()
	{
		base.Awake();

		if(instance != null)
		{
			Destroy(this);
			return;
		}
		
		instance = this;
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}
}
