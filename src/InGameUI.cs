/*
 * Static entry points that drive the in-game UI. Screen transitions run through LooneyTunes zooms,
 * and input is switched off while an animation plays, then switched back on in its completion
 * delegate. Scene loads happen only after the zoom-out has finished. The instance methods are
 * button handlers that forward to these statics; scene 1 is the menu and scene 2 the game.
 */
using UnityEngine;

public class InGameUI : MonoBehaviour {
	
	public Camera hudCamera;
	
	private void Awake(){
		InputManager.hudCamera = hudCamera;
	}
	
	public static void IntroGame(System.Action callback = null){
		LooneyTunes.instance.gameObject.SetActive(false);
		// Both input flags go off, but only InputManager.allowInput is restored when the zoom
		// finishes, so player input stays off until something else turns it back on.
		InputManager.allowInput = false;
		PlayerInput.allowPlayerInput = false;
		AudioListener.pause = false;
		
		LooneyTunes.instance.ZoomFromPoint(new Vector3(0.5f, 0.5f, 0.0f), delegate {
			if(callback != null){
				callback();
			}
			InputManager.allowInput = true;
		}, ZoomSpace.VIEWPORT, 1.2f, 0.0f, false, 5);
	}
	
	public static void EndGame(System.Action callback = null){
		InputManager.allowInput = false;
		// Fires once both animations below have called back.
		CallbackHelper cb = CallbackHelper.Get(delegate {
			if(callback != null){
				callback();
			}
			InputManager.allowInput = true;
		}, 2);
		UIPauseButton.instance.Hide(cb.Callback);
		UIKeyBank.instance.Show(cb.Callback);
	}
	
	public static void LoadLevel(int level){
		GRVideoRecording.StopRecording();
		GRGameAnalytics.SubmitData();
		if(level == 1){
			AdventureBeaksAds.BeginLoadMenu();
		}
		Vector3 ptW = new Vector3(0.5f, 0.5f, 0.0f);
		LooneyTunes.instance.ZoomToPoint(ptW, delegate{
			// Time.timeScale survives a scene load, so it is reset here; otherwise a load made
			// while time is paused would start the next scene frozen.
			Time.timeScale = 1.0f;
			Application.LoadLevel(level);
		}, ZoomSpace.VIEWPORT, 1.2f, 0.0f, true, 0);
	}
	
	public static void PauseGame(){
		UIPauseMenu.instance.TogglePaused();
	}
	
	public static void ShowContinue(System.Action callback = null){
	}
	
	public static void HideContinue(System.Action callback = null){
	}
	
	public static void ShowPenguinHelp(System.Action callback = null){
		UIPenguinHelpMenu.instance.Show(callback);
	}
	
	public static void HidePenguinHelp(System.Action callback = null){
		UIPenguinHelpMenu.instance.Hide(callback);
	}
	
	public static void GetHelp(System.Collections.Generic.List<PenguinCustomizationBase> p){
		ManagerBase.instance.ContinueWithPenguins(p);
	}
	
	public void RestartLevel(){
		InGameUI.LoadLevel(2);
	}
	
	public void OnPauseButtonClicked(){
		PauseGame();
	}
	
	public void OnMenuButtonClicked(){
		LoadLevel(1);
	}
	
	public void OnCustomizerButtonClicked(){
		GameState.showCustomizer = true;
		LoadLevel(1);
	}
	
	public void ViewReplay(){
		GRVideoRecording.ViewLastRecording();
	}
}
