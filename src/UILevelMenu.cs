/*
 * Runs a single menu panel that opens either for the current level or for a map gate. Show hides
 * the other menu buttons and fills the panel through ShowLevel or ShowGate, chosen by whether a
 * gate is passed in, and Hide swaps everything back. _selectedGate and _shown are the state the
 * methods share, and Hide must read _selectedGate to pick which group to hide before it clears it.
 * While shown, the menu listens for in-app purchases, and Hide or OnDestroy removes that listener.
 * Play either unlocks the selected gate or forwards to onPlayClicked.
 */
using UnityEngine;
using System;

public class UILevelMenu : MonoBehaviour
{	
	public static UILevelMenu instance { get; protected set; }
	
	public Action onPlayClicked;
	public Action onCloseClicked;
	
	public AnimateShownHidden closeButton;
	
	public AnimateShownHiddenText levelName; 
	public UIWorldName worldLabel;
	public UIObjectiveDisplay objective;
	public UIChallengeReward challengeReward;
	public AnimateShownHiddenText chests;
	public AnimateShownHiddenText playButton;
	
	public AnimateShownHidden magnifyingGlass;
	public AnimateShownHiddenFade mask;
	
	public AnimateShownHidden customize;
	public AnimateShownHidden settings;
	public AnimateShownHidden friendsButton;
	public AnimateShownHidden friendsList;
	public AnimateShownHidden exit;
	
	public AnimateShownHiddenText gateRequirement;
	
	protected bool _shown = false;
	protected UIMapGate _selectedGate;
	
	void Awake ()
	{
		if(instance != null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
		instance = this;
	}
	
	void OnDestroy ()
	{
		if(instance != this)
		{
			return;
		}
		
		instance = null;
		
		// The purchase handler is only attached while shown, so it is detached only in that case.
		if(_shown)
		{
			GRInAppPurchase.OnItemPurchased -= OnItemPurchased;
		}
	}
	
	public void OnPlayClicked ()
	{
		// In gate mode the play button is only shown when enough artifacts are collected, and
		// unlocking closes the menu.
		if(_selectedGate != null)
		{
			_selectedGate.Unlock(
				delegate () {
					AdventureBeaksAds.UnlockGate();
					Hide(null);
				}
			);
		}
		else if(onPlayClicked != null)
		{
			onPlayClicked();
		}
	}
	
	public void OnCloseClicked ()
	{
		Hide(onCloseClicked);
	}
	
	public void OnBuyGateClicked ()
	{
		if(_selectedGate == null)
		{
			return;
		}
		
		// The gate's iapId selects which store item is bought; success comes back through
		// OnItemPurchased.
		UIIAPBlocker.instance.PurchaseItem(GRInAppPurchase.items[_selectedGate.iapId]);
	}
	
	/// <summary>
	/// Calling this while already shown hides first and then shows again with the same arguments.
	/// The callback runs once the close button has finished showing.
	/// </summary>
	public void Show (Action callback = null, UIMapGate gate = null)
	{
		if(_shown)
		{
			// Re-showing waits for the hide to finish, since Hide hands this delegate to the close
			// button's hide animation.
			Hide(
				delegate() {
					Show(callback, gate);
				}
			);
			
			return;
		}
		
		_shown = true;
		
		// The caller's callback is tied to the close button's show animation, not to the other
		// elements.
		closeButton.Show(callback);
		
		magnifyingGlass.Show();
		mask.Show();
		
		customize.Hide();
		settings.Hide();
		friendsButton.Hide();
		friendsList.Hide();
		exit.Hide();
		
		worldLabel.Hide();
		
		_selectedGate = gate;
		
		if(_selectedGate != null)
		{
			ShowGate();
		}
		else
		{	
			ShowLevel();
		}
		
		// Detached again in Hide, so repeated Show and Hide cycles never stack handlers.
		GRInAppPurchase.OnItemPurchased += OnItemPurchased;
	}
	
	public void Hide (Action callback = null)
	{
		if(!_shown)
		{
			return;
		}
		
		_shown = false;
		
		closeButton.Hide(callback);
		
		magnifyingGlass.Hide();
		mask.Hide();
		
		customize.Show();
		settings.Show();
		friendsButton.Show();
		friendsList.Show();
		exit.Show();
		
		worldLabel.Show();
		
		playButton.Hide();
		objective.Hide();
		
		// Mirrors the branch in Show, which is why _selectedGate is cleared only after this check.
		if(_selectedGate == null)
		{
			HideLevel();
		}
		else
		{
			gateRequirement.Hide();
		}
		
		_selectedGate = null;
		
		GRInAppPurchase.OnItemPurchased -= OnItemPurchased;
	}
	
	protected void ShowLevel ()
	{
		levelName.Show(GameState.currentTower.displayName.ToLower());
		
		playButton.Show("play");
		objective.Show();
		
		if(GameState.currentTower.chestCount > 0)
		{
			// Shows progress as collected over total, for example "2/5", and is skipped for towers
			// without chests.
			chests.Show(GameState.currentTower.collectedTreasureChests + "/" + GameState.currentTower.chestCount);
		}
		
		if(GameState.currentTower.isChallenge)
		{
			challengeReward.Show();
		}
	}
	
	protected void HideLevel ()
	{
		levelName.Hide();
		chests.Hide();
		challengeReward.Hide();
	}
	
	protected void ShowGate ()
	{
		int collectedArtifacts = ProgressKeeper.worldRegistry[_selectedGate.worldIndex].CollectedArtifacts();
		int requiredArtifacts = _selectedGate.artifacts;
		gateRequirement.Show(collectedArtifacts + "/" + requiredArtifacts);
		
		// With 3 of 3 artifacts the play button reads "open gate"; with 2 of 3 it stays hidden and
		// only the requirement shows.
		if(collectedArtifacts >= requiredArtifacts)
		{
			playButton.Show("open gate");
		}
		
		objective.Show(_selectedGate, collectedArtifacts);
	}
	
	/// <summary>
	/// A successful purchase unlocks the selected gate and closes the menu; failed purchases and
	/// purchases made without a gate are ignored.
	/// </summary>
	protected void OnItemPurchased (bool success)
	{
		if(!success)
		{
			return;
		}
		
		if(_selectedGate == null)
		{
			return;
		}
		
		_selectedGate.Unlock(
			delegate() {
				Hide(null);
			}
		);
	}
}
