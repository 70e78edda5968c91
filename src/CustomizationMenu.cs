using System;
using UnityEngine;

/// <summary>
/// The customizer behind the map's page: a hub showing the daily outfit and a button (the hub
/// penguin, wearing the outfitter's outfit) that flies the penguin into the outfitter. Show and
/// Hide switch its cameras on and off while the map's page turns over them; ShowHud and HideHud
/// bring the controls in and out and hand input to its cameras.
/// </summary>
public class CustomizationMenu : MonoBehaviour
{
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Camera hudCamera;
	/// <summary>
	/// Camera on the customizer's room; input's main camera while the customizer is up.
	/// </summary>
	public Camera mainCamera;
	/// <summary>
	/// Controls shown with both the hub and the outfitter (the back-to-map button).
	/// </summary>
	public AnimateShownHidden[] hud;
	/// <summary>
	/// Controls shown only with the hub (the outfitter button holding hubPenguin).
	/// </summary>
	public AnimateShownHidden[] hub;
	public Mannequin hubPenguin;
	public UIDailyOutfit dailyOutfit;
	public UIOutfitsMenu outfitter;
	public UICustomizerTransition transition;
	
	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool _hubShown;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	public void Show()
	{
		hudCamera.enabled = true;
		mainCamera.enabled = true;
	}
	
	public void Hide()
	{
		hudCamera.enabled = false;
		mainCamera.enabled = false;
	}
	
	public void ShowHud()
	{
		EnterHud();
		
		for(int i = 0; i < hud.Length; i++)
		{
			hud[i].Show(null);
		}
		
		ShowHub();
	}
	
	public void ShowHudAndOutfitter()
	{
		EnterHud();
		
		for(int i = 0; i < hud.Length; i++)
		{
			hud[i].Show(null);
		}
		
		outfitter.Show();
	}
	
	/// <summary>
	/// For a menu opened straight into the outfitter (GameState.showCustomizer): everything in place
	/// at once.
	/// </summary>
	public void SnapShowHudAndOutfitter()
	{
		Show();
		EnterHud();
		
		for(int i = 0; i < hud.Length; i++)
		{
			hud[i].SnapShow();
		}
		
		outfitter.SnapShow();
	}
	
	/// <summary>
	/// The callback runs once the shared controls have hidden.
	/// </summary>
	public void HideHud(Action callback)
	{
		AdventureBeaksAds.ExitCustomizeMenu();
		
		// One extra count, called below, so the callback also runs with no controls.
		CallbackHelper cb = CallbackHelper.Get(callback, hud.Length + 1);
		for(int i = 0; i < hud.Length; i++)
		{
			hud[i].Hide(cb.Callback);
		}
		
		if(_hubShown) HideHub();
		if(outfitter.shown) outfitter.Hide();
		
		cb.Callback();
	}
	
	/// <summary>
	/// Message target (outfitter button): the penguin flies from the hub into the dressing room.
	/// </summary>
	public void ShowOutfitter()
	{
		if(!_hubShown) return;
		
		HideHub();
		transition.Transition(hudCamera, outfitter.dressingRoom.dressingCam, hubPenguin.transform, outfitter.dressingRoom.penguin.transform, outfitter.outfit, outfitter.Show);
	}
	
	/// <summary>
	/// Message target (outfitter's back button): the penguin flies back to the hub.
	/// </summary>
	public void HideOutfitter()
	{
		if(!outfitter.shown) return;
		
		outfitter.Hide();
		transition.Transition(outfitter.dressingRoom.dressingCam, hudCamera, outfitter.dressingRoom.penguin.transform, hubPenguin.transform, outfitter.outfit, ShowHub);
	}
	
	protected void EnterHud()
	{
		InputManager.hudCamera = hudCamera;
		InputManager.mainCamera = mainCamera;
		AdventureBeaksAds.EnterCustomizeMenu();
	}
	
	protected void ShowHub()
	{
		_hubShown = true;
		hubPenguin.Outfit(outfitter.outfit);
		
		for(int i = 0; i < hub.Length; i++)
		{
			hub[i].Show(null);
		}
		
		dailyOutfit.Show();
	}
	
	protected void HideHub()
	{
		_hubShown = false;
		
		for(int i = 0; i < hub.Length; i++)
		{
			hub[i].Hide(null);
		}
		
		dailyOutfit.Hide();
	}
}
