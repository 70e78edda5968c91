/*
 * Runs the map screen's entrance and exit around a page-turn animation. Show enables both cameras,
 * plays the clip backwards from its end, and only after the clip's length reveals the widgets and
 * runs the callback. Hide removes the widgets at once and plays the clip forwards, turning the HUD
 * camera off only when it ends. The snap variants skip the wait by sampling the clip at its start
 * for shown and at its end for hidden.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapMenu : MonoBehaviour
{
	public const string BACKGROUND_ANIM = "Page_Turn";
	public Camera mapCamera;
	public Camera hudCamera;
	public Animation background;
	public GameObject bgGradient;
	public UIWorldName worldName;
	public AnimateShownHidden customizerButton;
	public AnimateShownHidden settings;
	public AnimateShownHidden facebook;
	public AnimateShownHidden friends;
	public AnimateShownHidden exit;
	public UIPenguinUnlock unlock;
	public UICustomizeButton customize;
	public UIReviewBribe reviewBribe;

	public void Start()
	{
		// Poses the page at its start so the map begins in the shown state before any Show call.
		background.gameObject.SampleAnimation(background[BACKGROUND_ANIM].clip, 0f);
	}
	
	public void Show(Action callback)
	{
		StartCoroutine(DoShow(callback));
	}
	
	public void Hide(Action callback)
	{
		worldName.Hide();
		customizerButton.Hide(null);
		settings.Hide(null);
		facebook.Hide(null);
		friends.Hide(null);
		exit.Hide(null);
		bgGradient.SetActive(false);
		
		StartCoroutine(DoHide(callback));
	}

	public void SnapShow()
	{
		InputManager.mainCamera = mapCamera;
		InputManager.hudCamera = hudCamera;
		hudCamera.enabled = true;
		mapCamera.enabled = true;
		
		worldName.SnapShow();
		customizerButton.SnapShow();
		settings.SnapShow();
		facebook.SnapShow();
		friends.SnapShow();
		exit.SnapShow();
		bgGradient.SetActive(true);
		
		customize.Refresh();
		background.gameObject.SampleAnimation(background[BACKGROUND_ANIM].clip, 0f);
		background.Stop();
	}

	public void SnapHide()
	{
		hudCamera.enabled = false;
		mapCamera.enabled = false;
		
		worldName.SnapHide();
		customizerButton.SnapHide();
		settings.SnapHide();
		facebook.SnapHide();
		friends.SnapHide();
		exit.SnapHide();
		bgGradient.SetActive(false);
		
		background.gameObject.SampleAnimation(background[BACKGROUND_ANIM].clip, 1f);
		background.Stop();
	}
	
	public void CheckUnlockedPenguins()
	{
		string s = ProgressKeeper.CheckUnlockPenguins();
		// A null or empty result means nothing was unlocked, so no popup appears.
		if(string.IsNullOrEmpty(s)) return;
		
		ProgressKeeper.RefreshPenguins();
		unlock.Show(s);
	}

	public void CheckReviewBribe()
	{
		if(!ProgressKeeper.shouldGiveReviewBribe) return;
		
		reviewBribe.Show( ProgressKeeper.GiveReviewBribe() );
	}

	protected IEnumerator DoShow(Action callback)
	{
		InputManager.mainCamera = mapCamera;
		InputManager.hudCamera = hudCamera;
		hudCamera.enabled = true;
		mapCamera.enabled = true;
		
		background[BACKGROUND_ANIM].normalizedTime = 1f;
		background[BACKGROUND_ANIM].speed = -1f;
		background.Play(BACKGROUND_ANIM);
		
		// Waits for the clip's length; a speed of -1 keeps the same duration, only reversed.
		yield return new WaitForSeconds(background[BACKGROUND_ANIM].length);
		
		worldName.Show();
		customizerButton.Show(null);
		settings.Show(null);
		facebook.Show(null);
		friends.Show(null);
		exit.Show(null);
		bgGradient.SetActive(true);
		
		customize.Refresh();
		
		if(callback != null) callback();
	}
	
	protected IEnumerator DoHide(Action callback)
	{
		// The map camera goes off at once, while the HUD camera stays on until the page turn
		// finishes.
		mapCamera.enabled = false;
		
		background[BACKGROUND_ANIM].normalizedTime = 0f;
		background[BACKGROUND_ANIM].speed = 1f;
		background.Play(BACKGROUND_ANIM);
		
		yield return new WaitForSeconds(background[BACKGROUND_ANIM].length);
		
		hudCamera.enabled = false;
		
		if(callback != null) callback();
	}
}
