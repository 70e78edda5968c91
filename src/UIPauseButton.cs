using UnityEngine;

/// <summary>
/// The corner button of the game scene. Before the first run (ShowMenu) it leaves for the menu;
/// once the run starts (Show) it pauses. Each face is a child button sending its message to
/// InGameUI (OnMenuButtonClicked, OnPauseButtonClicked); only the face of the current mode is
/// active. Single instance reachable through instance; later copies remove only this component.
/// </summary>
public class UIPauseButton : AnimateShownHidden {

	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIPauseButton instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public GameObject pauseButton;
	public GameObject menuButton;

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

	/// <summary>
	/// Shows the button as a pause button.
	/// </summary>
	public override void Show(System.Action callback = null)
	{
		SetMenu(false);
		base.Show(callback);
	}

	/// <summary>
	/// Shows the button as a way back to the menu, before the run has started.
	/// </summary>
	public void ShowMenu()
	{
		SetMenu(true);
		base.Show(null);
	}

	protected void SetMenu(bool menu)
	{
		pauseButton.SetActive(!menu);
		menuButton.SetActive(menu);
	}
}
