/*
 * Lets the first input drag an object between a home drop zone and other zones. A press detaches
 * it and scales it to one, a drag moves it along a plane, and a release snaps it into the zone it
 * overlaps, checking the default zone first. A quick tap instead toggles between the default zone
 * and the preferred zone. Tween ids are kept so each press or drop stops the previous scale or
 * move.
 */
using UnityEngine;

public class UIDraggableObject : MonoBehaviour {
  /// <summary>
  /// Seconds that separate a tap from a drag.
  /// </summary>
  public const float clickTime = 0.1f;

  /// <summary>
  /// A value below zero turns off tap toggling.
  /// </summary>
  public int preferredZoneIndex = -1;
  public UIDropZone defaultZone;
  public UIDropZone[] possibleZones;

  protected UIDropZone _currentZone;
  protected Plane _dragPlane;
  protected float _pressTime;

  protected int _animationId = -1;
  protected int _scaleId = -1;

  private void Awake() {
    _currentZone = defaultZone;
    defaultZone.SetCurrentObject(this);
  }

  private void OnPress(bool pressed) {
    if (!pressed) {
      Drop();
      return;
    }

    if (_animationId != -1)
      GoKitLite.instance.stopTween(_animationId);
    if (_scaleId != -1)
      GoKitLite.instance.stopTween(_scaleId);

    transform.parent = null;
    InputManager.inputs[0].attachedObject = gameObject;
    var ray = InputManager.inputs[0].hudRay;
    // The plane faces along the HUD ray and sits one unit toward negative z from the object.
    _dragPlane = new Plane(ray.direction, transform.position + new Vector3(0f, 0f, -1f));
    _pressTime = Time.realtimeSinceStartup;

    _scaleId = GoKitLite.instance.scaleTo(transform, 0.2f, Vector3.one, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                                  .getId();
  }

  private void OnClick() {
    Drop();
  }

  private void OnDrag() {
    float delta = Time.realtimeSinceStartup - _pressTime;
    // Motion is ignored for the first clickTime seconds so a tap does not nudge the object.
    if (delta < clickTime)
      return;

    var ray = InputManager.inputs[0].hudRay;

    float enter;
    if (!_dragPlane.Raycast(ray, out enter))
      return;

    transform.position = ray.GetPoint(enter);
  }

  public void Return() {
    if (_scaleId != -1)
      GoKitLite.instance.stopTween(_scaleId);

    _currentZone = defaultZone;
    _animationId = _currentZone.DropObject(this);
    _scaleId = GoKitLite.instance.scaleTo(transform, 0.2f, _currentZone.objectScale, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                                  .getId();
  }

  protected void Drop() {
    if (_scaleId != -1)
      GoKitLite.instance.stopTween(_scaleId);

    InputManager.inputs[0].attachedObject = null;
    var collider = this.collider;

    // The old zone is emptied first so DropObject below does not send this object back as if it
    // were another occupant.
    if (_currentZone != null)
      _currentZone.RemoveObject();

    // With no overlap the object falls back to the zone it was in.
    var zone = _currentZone;

    if (collider.bounds.Intersects(defaultZone.worldBounds))
      zone = defaultZone;
    else {
      for (int i = 0; i < possibleZones.Length; ++i)
        if (collider.bounds.Intersects(possibleZones[i].worldBounds)) {
          zone = possibleZones[i];
          break;
        }
    }

    var delta = Time.realtimeSinceStartup - _pressTime;
    // A tap released over its own zone toggles instead; e.g. held 0.05 s in the default zone with
    // preferredZoneIndex 2, it goes to possibleZones[2].
    if (_currentZone == zone && preferredZoneIndex >= 0 && delta < clickTime) {
      if (_currentZone == defaultZone)
        _currentZone = possibleZones[preferredZoneIndex];
      else
        _currentZone = defaultZone;
    }
    else
      _currentZone = zone;

    _animationId = _currentZone.DropObject(this);
    _scaleId = GoKitLite.instance.scaleTo(transform, 0.2f, _currentZone.objectScale, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                                  .getId();
  }
}
