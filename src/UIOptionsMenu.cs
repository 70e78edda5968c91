using UnityEngine;

/// <summary>
/// The options screen, opened from the map while the map's page turns away. Its buttons (message
/// targets) switch the control scheme and the sound, kept in the PlayerPrefs keys "controls" and
/// "sound", and restore purchases through the store.
/// </summary>
public class UIOptionsMenu : MonoBehaviour
{
	//---------------------------------------
	// Constants
	//---------------------------------------

	public const string controlsKey = "controls";
	public const string soundKey = "sound";
	
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Camera hudCamera;
	public AnimateShownHidden[] elements;
	/// <summary>
	/// Shown only where the store can restore purchases.
	/// </summary>
	public AnimateShownHidden restoreButton;
	public tk2dTextMesh controlsText;
	public tk2dTextMesh soundText;
	public tk2dTextMesh restoreText;
	/// <summary>
	/// Labels of the control schemes, in ControlScheme order.
	/// </summary>
	public string[] controlNames = new string[] { "swipe", "tap", "tap vertical" };
	
	/// <summary>
	/// The chosen scheme; the menu hands it to PlayerInput when a game starts.
	/// </summary>
	public ControlScheme controls
	{
		get { return (ControlScheme)PlayerPrefs.GetInt(controlsKey, (int)ControlScheme.SWIPE); }
	}
	
	public bool sound
	{
		get { return PlayerPrefs.GetInt(soundKey, 1) != 0; }
	}
	
	/// <summary>
	/// True once a restore succeeded while the screen was open; cleared by Show.
	/// </summary>
	public bool restoredPurchases { get; protected set; }
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Start()
	{
		GRInAppPurchase.OnTransactionsRestored += OnTransactionsRestored;
	}
	
	void OnDestroy()
	{
		GRInAppPurchase.OnTransactionsRestored -= OnTransactionsRestored;
	}
	
	/// <summary>
	/// Input moves to this screen's camera; nothing behind it can be tapped.
	/// </summary>
	public void Show()
	{
		restoredPurchases = false;
		
		hudCamera.enabled = true;
		InputManager.hudCamera = hudCamera;
		InputManager.mainCamera = null;
		
		RefreshText();
		restoreText.text = "restore purchases";
		restoreText.Commit();
		
		for(int i = 0; i < elements.Length; i++)
		{
			elements[i].Show(null);
		}
		
		if(GRInAppPurchase.allowRestoreTransactions)
		{
			restoreButton.Show(null);
		}
	}
	
	/// <summary>
	/// The camera turns off once the widgets have hidden.
	/// </summary>
	public void Hide()
	{
		// One extra count, called below, so the camera also turns off with no widgets.
		CallbackHelper cb = CallbackHelper.Get(OnHidden, elements.Length + 1);
		for(int i = 0; i < elements.Length; i++)
		{
			elements[i].Hide(cb.Callback);
		}
		
		if(restoreButton.shown)
		{
			restoreButton.Hide(null);
		}
		
		cb.Callback();
	}
	
	/// <summary>
	/// Message target: the next control scheme, wrapping around.
	/// </summary>
	public void ToggleControls()
	{
		int next = ((int)controls + 1) % controlNames.Length;
		PlayerPrefs.SetInt(controlsKey, next);
		PlayerPrefs.Save();
		RefreshText();
	}
	
	/// <summary>
	/// Message target: sound on or off, heard at once.
	/// </summary>
	public void ToggleSound()
	{
		int value = sound ? 0 : 1;
		PlayerPrefs.SetInt(soundKey, value);
		PlayerPrefs.Save();
		AudioListener.volume = value;
		RefreshText();
	}
	
	/// <summary>
	/// Message target: asks the store to restore earlier purchases; the answer comes back through
	/// GRInAppPurchase.OnTransactionsRestored.
	/// </summary>
	public void RestorePurchases()
	{
		restoreText.text = "restoring...";
		restoreText.Commit();
		GRInAppPurchase.RestoreTransactions();
	}
	
	protected void OnTransactionsRestored(bool success)
	{
		if(success)
		{
			restoredPurchases = true;
		}
		
		restoreText.text = success ? "purchases restored" : "restore failed";
		restoreText.Commit();
	}
	
	protected void RefreshText()
	{
		controlsText.text = controlNames[(int)controls];
		controlsText.Commit();
		soundText.text = sound ? "sound on" : "sound off";
		soundText.Commit();
	}
	
	protected void OnHidden()
	{
		hudCamera.enabled = false;
	}
}
