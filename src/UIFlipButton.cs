/*
 * Adds an icon flip to the button's press scaling: a 0.1-second turn to 180 degrees about y on
 * press, and back to zero on release.
 */
using UnityEngine;

public class UIFlipButton : UIButton {
  public Transform icon;

  protected int _rotationAnim;

  protected override void PressScale(bool pressed) {
    base.PressScale(pressed);
    if (_rotationAnim != -1)
      GoKitLite.instance.stopTween(_rotationAnim);

    Vector3 rot = pressed ? new Vector3(0f, 180f, 0f) : Vector3.zero;
    _rotationAnim = GoKitLite.instance.rotationTo(icon, 0.1f, rot, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                                      .setCompletionHandler(ResetRotationAnim)
                                      .getId();
  }

  /// <summary>
  /// Clearing the id on completion means a later press does not try to stop a finished tween.
  /// </summary>
  protected void ResetRotationAnim(Transform t) {
    _rotationAnim = -1;
  }
}
