/*
 * Shows the daily outfit on a spinning mannequin, with a countdown to the next outfit and a buy
 * button. While shown, Update polls the wardrobe for a new daily outfit, redraws the countdown
 * when its seconds change and turns the turntable at 90 degrees a second. Purchase and product
 * events subscribed in Start replay the received clothes and update the price text.
 */
using UnityEngine;
using System;

public class UIDailyOutfit : MonoBehaviour {
  public Mannequin mannequin;
  public tk2dTextMesh time;
  public Transform dailyOutfitTurntable;
  public UIReceivedClothing receivedClothing;
  public AnimateShownHidden outfitText;
  public AnimateShownHidden outfitBackground;
  public AnimateShownHidden mannequinAnim;
  public AnimateShownHidden buyButton;
  public tk2dTextMesh buyText;

  protected CollectorSet _currentDailyOutfit;
  protected int _currentSeconds;
  protected bool _shown;

  private void Start() {
    ProgressKeeper.wardrobe.onDailyOutfitPurchased += OnDailyOutfitPurchased;
    GRInAppPurchase.OnProductsRequested += OnProductsRequested;
  }

  private void OnDestroy() {
    ProgressKeeper.wardrobe.onDailyOutfitPurchased -= OnDailyOutfitPurchased;
    GRInAppPurchase.OnProductsRequested -= OnProductsRequested;
  }

  private void Update() {
    if (!_shown)
      return;

    CollectorSet set = ProgressKeeper.wardrobe.dailyOutfit;
    // The casts force a reference comparison and bypass any overloaded equality.
    if ((object)_currentDailyOutfit != (object)set) {
      _currentDailyOutfit = set;
      RefreshOutfit();
    }

    TimeSpan span = ProgressKeeper.wardrobe.nextOutfitCountdown;
    // Only the seconds component is compared, so the text is rebuilt about once a second.
    if (span.Seconds != _currentSeconds) {
      _currentSeconds = span.Seconds;
      // Keeps the first eight characters of the default TimeSpan format, e.g. "05:03:09.1234567"
      // becomes "05:03:09".
      time.text = span.ToString().Remove(8);
      time.Commit();
    }

    dailyOutfitTurntable.Rotate(Vector3.up, 90f * Time.deltaTime);
  }

  public void Show() {
    outfitText.Show(null);
    outfitBackground.Show(null);
    mannequinAnim.Show(null);
    buyButton.Show(null);
    buyText.text = AdventureBeaksIAP.dailyOutfit.buyText;
    buyText.Commit();

    // Scale is set to one while dressing and then restored, so the outfit is applied at unit scale
    // without losing the animated scale.
    var scale = mannequinAnim.transform.localScale;
    mannequinAnim.transform.localScale = Vector3.one;
    _currentDailyOutfit = ProgressKeeper.wardrobe.dailyOutfit;
    mannequin.Outfit(_currentDailyOutfit);
    mannequinAnim.transform.localScale = scale;
    _shown = true;
  }

  public void Hide() {
    outfitText.Hide(null);
    outfitBackground.Hide(null);
    mannequinAnim.Hide(null);
    buyButton.Hide(null);
    _shown = false;
  }

  public void OnBuyOutfitClicked() {
    UIIAPBlocker.instance.PurchaseItem(AdventureBeaksIAP.dailyOutfit);
  }

  protected void OnDailyOutfitPurchased(ClothingData[] data) {
    // The reference updates at once, but the mannequin is only redressed after the
    // received-clothing display calls back into RefreshOutfit.
    _currentDailyOutfit = ProgressKeeper.wardrobe.dailyOutfit;
    receivedClothing.GotClothes(data, RefreshOutfit);
  }

  protected void OnProductsRequested(bool success) {
    if (!success)
      return;

    buyText.text = AdventureBeaksIAP.dailyOutfit.buyText;
    buyText.Commit();
  }

  protected void RefreshOutfit() {
    // The outfit is swapped while the mannequin is hidden, then shown again, using the same scale
    // reset as Show.
    mannequinAnim.Hide(() => {
      var scale = mannequinAnim.transform.localScale;
      mannequinAnim.transform.localScale = Vector3.one;
      mannequin.Outfit(_currentDailyOutfit);
      mannequinAnim.transform.localScale = scale;
      mannequinAnim.Show(null);
    });
  }
}
