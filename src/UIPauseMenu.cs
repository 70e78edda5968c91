using UnityEngine;

/// <summary>
/// Pauses the run: time and audio stop and the menu shows (its animation must ignore the time
/// scale). The menu's buttons send their messages to this object (TogglePaused to resume) or to
/// InGameUI (RestartLevel, OnMenuButtonClicked, OnCustomizerButtonClicked), which put the time
/// back before loading.
/// </summary>
public class UIPauseMenu : MonoBehaviour {

	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIPauseMenu instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden menu;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _paused;
	protected bool _playerInputAllowed;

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

	public void TogglePaused()
	{
		if(_paused)
		{
			Resume();
		}
		else
		{
			Pause();
			menu.Show(null);
		}
	}

	/// <summary>
	/// Pauses with the menu already in place (the app went to the background); does nothing when
	/// already paused.
	/// </summary>
	public void SnapPause()
	{
		if(_paused) return;
		
		Pause();
		menu.SnapShow();
	}

	/// <summary>
	/// The penguin takes no input while paused, so taps on the menu don't make it jump.
	/// </summary>
	protected void Pause()
	{
		_paused = true;
		Time.timeScale = 0f;
		AudioListener.pause = true;
		_playerInputAllowed = PlayerInput.allowPlayerInput;
		PlayerInput.allowPlayerInput = false;
		AdventureBeaksAds.PauseGame();
	}

	/// <summary>
	/// The tap that resumed is still held, so the penguin ignores it until it is released.
	/// </summary>
	protected void Resume()
	{
		_paused = false;
		Time.timeScale = 1f;
		AudioListener.pause = false;
		PlayerInput.allowPlayerInput = _playerInputAllowed;
		PlayerInput.ignoreNextInput = true;
		menu.Hide(null);
	}
}
