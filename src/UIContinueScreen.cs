/*
 * Pauses play after a death and offers a continue, paid from stored continues, a purchase popup or
 * a rewarded video, or else moves on to game over. Only one instance lives at a time; a second
 * destroys itself. Show freezes time and audio and fans the caller's callback over five show and
 * hide animations. Both continue paths hide the screen, and DoContinue then restores time, audio
 * and the pause button before telling the manager to resume.
 */
using UnityEngine;

public class UIContinueScreen : MonoBehaviour {
  public UIGameOver gameOver;
  public AnimateShownHidden continuePopup;
  public AnimateShownHiddenColor background;
  public AnimateShownHidden videoContinueButton;
  public tk2dTextMesh continueCount;
  public UIIAPPopup popup;

  public static UIContinueScreen instance { get; protected set; }

  protected bool _showingHelpMenu;

  private void Awake() {
    if (instance != null) {
      Destroy(gameObject);
      return;
    }

    instance = this;

    GRInAppPurchase.OnItemPurchased += OnItemPurchased;
  }

  private void OnDestroy() {
    // Only the registered instance clears the static, so a destroyed duplicate does not unregister
    // the live one.
    if (instance == this)
      instance = null;

    GRInAppPurchase.OnItemPurchased -= OnItemPurchased;
  }

  public void Show(System.Action callback = null) {
    AudioListener.pause = true;
    Time.timeScale = 0f;

    // With continues locked the popup is skipped and game over shown at once, with time still
    // frozen.
    if (!ProgressKeeper.continuesUnlocked) {
      UIMissionDisplay.instance.Hide(callback);
      gameOver.Show();
      return;
    }

    continueCount.gameObject.SetActive(ProgressKeeper.continues > 0);
    continueCount.text = ProgressKeeper.continues.ToString();
    continueCount.Commit();

    // The count of 5 matches the five calls below that receive cbacks.Callback.
    var cbacks = CallbackHelper.Get(callback, 5);
    continuePopup.Show(cbacks.Callback);
    background.Show(cbacks.Callback);
    UIBackpack.instance.ShowContents(cbacks.Callback, true);
    UILevelMap.instance.Show(cbacks.Callback);
    UIPauseButton.instance.Hide(cbacks.Callback);

    // The video button appears only when a rewarded video is ready and has not been used this run;
    // it is not counted among the callbacks.
    if (HeyZapController.IsIncentiveVideoAvailable() && !GameState.usedVideoContinue)
      videoContinueButton.Show(null);
  }

  public void Hide(System.Action callback) {
    // The count of 3 matches the three animations given cbacks.Callback.
    var cbacks = CallbackHelper.Get(callback, 3);
    continuePopup.Hide(cbacks.Callback);
    UIBackpack.instance.HideContents(cbacks.Callback, true);
    UILevelMap.instance.Hide(cbacks.Callback);
    videoContinueButton.Hide(null);
  }

  public void ShowGameOver() {
    UIMissionDisplay.instance.Hide(null);
    Hide(new System.Action(DoShowGameOver));
  }

  public void UseContinue() {
    // With none left, the purchase popup for the continue token opens instead and the screen stays
    // up.
    if (ProgressKeeper.continues <= 0) {
      popup.Show(AdventureBeaksIAP.continueToken, null);
      return;
    }

    ProgressKeeper.UseContinue();
    continueCount.gameObject.SetActive(ProgressKeeper.continues > 0);
    continueCount.text = ProgressKeeper.continues.ToString();
    continueCount.Commit();
    background.Hide(null);
    Hide(new System.Action(DoContinue));
  }

  public void WatchVideo() {
    if (!HeyZapController.IsIncentiveVideoAvailable() || GameState.usedVideoContinue)
      return;

    HeyZapController.ShowIncentiveVideo(OnVideoWatched);
  }

  protected void OnVideoWatched(bool watched) {
    // A skipped or failed video changes nothing, and the player can still choose.
    if (!watched)
      return;

    GameState.usedVideoContinue = true;
    background.Hide(null);
    Hide(DoContinue);
  }

  protected void DoShowGameOver() {
    background.Hide(null);
    gameOver.Show();
  }

  protected void DoContinue() {
    ContinueGame();
    ManagerBase.instance.Continue();
  }

  protected void OnItemPurchased(bool success) {
    if (!success)
      return;

    // A successful purchase only redraws the count and its visibility here.
    continueCount.gameObject.SetActive(ProgressKeeper.continues > 0);
    continueCount.text = ProgressKeeper.continues.ToString();
    continueCount.Commit();
  }

  protected void ContinueGame() {
    UIPauseButton.instance.Show(null);
    AudioListener.pause = false;
    Time.timeScale = 1f;
  }
}
