/*
 * Sets up and runs the main menu scene. Awake configures frame rate, input and volume, and Start
 * sets neutral lighting globals, zooms in from the centre of the HUD or customizer camera,
 * animates the menu and then saves progress. Button handlers swap between the map, customizer and
 * options panels through completion callbacks, and PlayGame zooms out before loading scene 2.
 * GameState.showCustomizer and GameState.currentTower carry state over from the scene that loaded
 * this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _TEMP_MainMenu : MonoBehaviour {
	
	public const string livesKey = "useLives";
	public const string modeKey = "mode";
	public const string difficultyKey = "difficulty";
	public const string cameraKey = "camera";
	
	public Camera hudCamera;
	public tk2dTextMesh controlsText;
	public MapMenu map;
	public CustomizationMenu customizer;
	public UIOptionsMenu options;
	public UIMapManager manager;
	
	
	public tk2dTextMesh soundText;
	public tk2dTextMesh videoText;
	
	public AudioSource music;
	
	private void Awake(){
		ProgressKeeper.FinishIntro();
		Application.targetFrameRate = AdventureBeaksQuality.menuFramerate;
		ProgressKeeper.FinishIntro();
		GRVideoRecording.record = false;
		
		InputManager.horizontalSwiping = false;
		InputManager.supportSwipes = false;
		InputManager.inputCount = 2;
		InputManager.hudCamera = hudCamera;
		
		// The stored int becomes the listener volume directly, so the default 1 plays at full
		// volume and 0 mutes.
		AudioListener.volume = PlayerPrefs.GetInt("sound", 1);
	}
	
	private void Start(){
		
		AudioListener.pause = false;
		
		// Removed again in OnDestroy, so the level menu does not keep calling into this object
		// after it is destroyed.
		UILevelMenu.instance.onPlayClicked += PlayGame;
		
		// A flat grey 2x2 texture and an identity matrix give the lighting shader globals neutral
		// values in this scene.
		Texture2D tmpTex = new Texture2D(2, 2);
		tmpTex.SetPixels(new Color[]{Color.gray, Color.gray, Color.gray, Color.gray});
		tmpTex.Apply();
		Shader.SetGlobalTexture("LightingTex", tmpTex);
		Shader.SetGlobalMatrix("LightingMatrix", Matrix4x4.identity);
		Shader.SetGlobalTexture("_Lighting", tmpTex);
		Shader.SetGlobalFloat("_PlayerLightRadius", 0.1f);
		Shader.SetGlobalFloat("_PlayerLightValue", 0.1f);
		
		Vector3 ptW;
		// InGameUI sets this flag before loading the menu from its customizer button. The map is
		// then hidden and the outfitter shown a frame later, the zoom centres on the customizer
		// camera, and the flag is cleared so the next visit opens on the map.
		if(GameState.showCustomizer){
			StartCoroutine(DelayedSnapShow());
			ptW = customizer.hudCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
		}else{
			ptW = hudCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
		}
		
		GameState.showCustomizer = false;
		
		LooneyTunes.instance.transform.position = ptW;
		
		// A current tower means the menu was reached from a level, and only then do the review
		// prompt check and the social data submit run.
		bool fromLevel = GameState.currentTower != null;
		
		LooneyTunes.instance.ZoomFromPoint(ptW, delegate{
			AdventureBeaksAds.EnterMenu();
			manager.AnimateElements(delegate{
				ProgressKeeper.worldRegistry.SaveProgress(true);
				map.CheckUnlockedPenguins();
				if(fromLevel){
					map.CheckReviewBribe();
				}
			});
		}, ZoomSpace.WORLD, 1.2f, 0.0f, false, 3);
		
		music.Play();
		GRAnalytics.SetArea("menu");
		if(fromLevel){
			ProgressKeeper.socialProgress.SubmitData();
		}
	}
	
	private void OnDestroy(){
		if(UILevelMenu.instance == null){
			return;
		}
		UILevelMenu.instance.onPlayClicked -= PlayGame;
	}
	
	private void OnApplicationPause(bool p){
		if(p){
			GRGameAnalytics.SubmitData();
		}
	}
	
	public void PlayGame(){
		
		AdventureBeaksAds.BeginLoadGame();
		
		PlayerInput.controlScheme = options.controls;
		
		GRGameAnalytics.SubmitData();
		
		// The zoom effect is moved to the map camera's centre before it zooms out to the viewport
		// centre, and scene 2 loads only after the zoom completes.
		LooneyTunes.instance.transform.position = map.hudCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
		LooneyTunes.instance.ZoomToPoint(new Vector3(0.5f, 0.5f, 0.0f), delegate{
			Application.targetFrameRate = AdventureBeaksQuality.gameFramerate;
			Application.LoadLevel(2);
		}, ZoomSpace.VIEWPORT, 1.2f, 0.0f, false, 0);
	}
	
	public void DisableTutorial(){
		ProgressKeeper.worldRegistry.DisableTutorials();
	}
	
	public void TestMode(){
		ProgressKeeper.TestMode();
		Application.LoadLevel(0);
	}
	public void Clear(){
		ProgressKeeper.Clear();
		Application.LoadLevel(0);
	}
	
	public void GiveClothes(){
		ProgressKeeper.wardrobe.GiveAllClothes();
	}
	
	public void GivePowerups(){
		ProgressKeeper.AddCoinMagnets(1);
		ProgressKeeper.AddPowerBeaks(1);
		ProgressKeeper.AddArtifactRadars(1);
	}
	
	public void GiveContinue(){
		ProgressKeeper.AddContinues(1);
	}
	
	public void ShowCustomizer(){
		customizer.Show();
		map.Hide(customizer.ShowHud);
	}
	
	public void HideCustomizer(){
		// The order matters: the HUD hides first, then the map slides in, and the customizer hides
		// once that finishes.
		customizer.HideHud(delegate{
			map.Show(customizer.Hide);
		});
	}
	
	public void ShowOutfitter(){
		customizer.Show();
		map.Hide(customizer.ShowHudAndOutfitter);
	}
	
	public void ShowOptions(){
		options.Show();
		map.Hide(null);
	}
	
	public void HideOptions(){
		map.Show(delegate{
			if(options.restoredPurchases){
				manager.RefreshElements(true);
			}
			options.Hide();
		});
	}
	
	public void ShareStatsText(){
		// The stats collector returns a file path, and that file's contents become the email body.
		EtceteraAndroid.showEmailComposer(string.Empty, "Stats", System.IO.File.ReadAllText(ProgressKeeper.statCollector.SaveToReadableText()), false);
	}
	
	public void ShareStatsCSV(){
		EtceteraAndroid.showEmailComposer(string.Empty, "Stats", System.IO.File.ReadAllText(ProgressKeeper.statCollector.SaveToCSVFile()), false);
	}
	
	public void Exit(){
		Application.Quit();
	}
	
	protected IEnumerator DelayedSnapShow(){
		// Yielding a plain value waits one frame, so the snap happens after this frame's Start
		// calls.
		yield return 1;
		map.SnapHide();
		customizer.SnapShowHudAndOutfitter();
	}
	
	protected IEnumerator DelayedShowAd(){
		yield return 10;
		yield return new WaitForSeconds(1.0f);
	}
}
