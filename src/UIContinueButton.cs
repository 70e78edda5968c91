/*
 * Greys out the continue button when no continues remain. A click spends one through the parent
 * screen and then re-checks the material, since that may have used the last one.
 */
using UnityEngine;

public class UIContinueButton : MonoBehaviour {
  public UIContinueScreen parent;
  public Material enabledMaterial;
  public Material disabledMaterial;

  private void Awake() {
    renderer.sharedMaterial = ProgressKeeper.continues > 0 ? enabledMaterial : disabledMaterial;
  }

  private void OnClick() {
    if (ProgressKeeper.continues <= 0)
      return;

    parent.UseContinue();
    renderer.sharedMaterial = ProgressKeeper.continues > 0 ? enabledMaterial : disabledMaterial;
  }
}
