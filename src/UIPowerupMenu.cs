/*
 * Runs the pre-level powerup panel as a singleton. To show, it slides up from 9 units below its
 * placed position and shows a button for each unlocked powerup with its stock; to hide, it slides
 * back down. It listens to the purchase service: a refresh updates every unlocked button's count,
 * and a completed purchase selects that powerup's button. When powerups are locked or the current
 * tower is a challenge, Show and Hide skip all work and call the callback at once. Otherwise the
 * callback runs when the slide finishes.
 */
using UnityEngine;

public class UIPowerupMenu : MonoBehaviour {

	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIPowerupMenu instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public UIPowerupButton magnetButton;
	public UIPowerupButton powerbeakButton;
	public UIPowerupButton radarButton;
	
	public UIIAPPopup popup;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected Vector3 _shownPosition;
	protected Vector3 _hiddenPosition;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		if(instance != null)
		{
			// A second copy destroys its whole object. Start and OnDestroy check instance, so only
			// the registered copy subscribes and unsubscribes.
			Destroy(gameObject);
			return;
		}
		
		instance = this;

		_shownPosition = transform.localPosition;
		// The panel starts hidden. For example, a panel placed at y 2 is parked at y -7 until
		// shown.
		_hiddenPosition = _shownPosition - new Vector3(0f, 9f, 0f);
		transform.localPosition = _hiddenPosition;
	}

	void Start()
	{
		if(instance != this) return;

		AdventureBeaksIAP.onRefresh += Refresh;

		AdventureBeaksIAP.magnet.onPurchased += OnMagnetPurchased;
		AdventureBeaksIAP.radar.onPurchased += OnRadarPurchased;
		AdventureBeaksIAP.powerBeak.onPurchased += OnPowerBeakPurchased;
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;

		// Each handler added in Start is removed here, so the static events stop calling into a
		// destroyed menu.
		AdventureBeaksIAP.onRefresh -= Refresh;

		AdventureBeaksIAP.magnet.onPurchased -= OnMagnetPurchased;
		AdventureBeaksIAP.radar.onPurchased -= OnRadarPurchased;
		AdventureBeaksIAP.powerBeak.onPurchased -= OnPowerBeakPurchased;
	}

	public void Show(System.Action callback)
	{
		if(!ProgressKeeper.powerupsUnlocked || GameState.currentTower.isChallenge)
		{
			if(callback != null) callback();
			return;
		}

		if(ProgressKeeper.coinMagnetsUnlocked)
		{
			magnetButton.Show(ProgressKeeper.coinMagnets);
		}

		if(ProgressKeeper.powerBeaksUnlocked)
		{
			powerbeakButton.Show(ProgressKeeper.powerBeaks);
		}

		// The radar only appears while the current tower's artifact is not completed. Hide uses
		// the same test, so it hides exactly the buttons Show showed.
		if(ProgressKeeper.artifactRadarsUnlocked && !GameState.currentTower.artifactCompleted)
		{
			radarButton.Show(ProgressKeeper.artifactRadars);
		}

		GoKitLite.instance.localPositionTo(transform, 0.35f, _shownPosition, 0.15f, GoKitLiteEasing.Quadratic.EaseOut, false, false).setCompletionHandler((t) =>
		{
			if(callback != null) callback();
		});
	}

	public void Hide(System.Action callback)
	{
		if(!ProgressKeeper.powerupsUnlocked || GameState.currentTower.isChallenge)
		{
			if(callback != null) callback();
			return;
		}

		if(ProgressKeeper.coinMagnetsUnlocked)
		{
			magnetButton.Hide();
		}

		if(ProgressKeeper.powerBeaksUnlocked)
		{
			powerbeakButton.Hide();
		}

		if(ProgressKeeper.artifactRadarsUnlocked && !GameState.currentTower.artifactCompleted)
		{
			radarButton.Hide();
		}
		
		GoKitLite.instance.localPositionTo(transform, 0.35f, _hiddenPosition, 0.20f, GoKitLiteEasing.Quadratic.EaseIn, false, false).setCompletionHandler((t) =>
		{
			if(callback != null) callback();
		});
	}
	
	/// <summary>
	/// Maps the button to its matching product. A button that is none of the three opens nothing.
	/// </summary>
	public void ShowIAPPopup(UIPowerupButton button)
	{
		if(button == magnetButton)
		{
			popup.Show(AdventureBeaksIAP.magnet, null);
		}
		else if(button == powerbeakButton)
		{
			popup.Show(AdventureBeaksIAP.powerBeak, null);
		}
		else if(button == radarButton)
		{
			popup.Show(AdventureBeaksIAP.radar, null);
		}
	}

	/// <summary>
	/// After a purchase the matching button is set selected, and its selected setter recolors it
	/// and turns its icon.
	/// </summary>
	protected void OnMagnetPurchased()
	{
		magnetButton.selected = true;
	}

	protected void OnPowerBeakPurchased()
	{
		powerbeakButton.selected = true;
	}

	protected void OnRadarPurchased()
	{
		radarButton.selected = true;
	}

	protected void Refresh()
	{
		if(ProgressKeeper.coinMagnetsUnlocked)
		{
			magnetButton.Refresh(ProgressKeeper.coinMagnets);
		}
		
		if(ProgressKeeper.powerBeaksUnlocked)
		{
			powerbeakButton.Refresh(ProgressKeeper.powerBeaks);
		}
		
		// Unlike Show, this updates the radar even when the artifact is completed, so its count
		// stays current.
		if(ProgressKeeper.artifactRadarsUnlocked)
		{
			radarButton.Refresh(ProgressKeeper.artifactRadars);
		}
	}
}
