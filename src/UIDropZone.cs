/*
 * A slot that holds one draggable object at its bounds centre. Dropping a different object into an
 * occupied slot first sends the occupant back to its own default zone.
 */
using UnityEngine;

public class UIDropZone : MonoBehaviour {
  public Bounds bounds;
  public Vector3 objectScale;
  public UIDraggableObject currentObject { get; protected set; }

  /// <summary>
  /// Bounds are stored relative to the zone and only offset by its position, ignoring rotation and
  /// scale.
  /// </summary>
  public Bounds worldBounds { get { return new Bounds(bounds.center + transform.position, bounds.size); } }

  public void SetCurrentObject(UIDraggableObject o) {
    currentObject = o;
    o.transform.parent = transform;
    // Snaps at once, whereas DropObject tweens into place.
    o.transform.localPosition = bounds.center;
  }

  public int DropObject(UIDraggableObject o) {
    if (currentObject != null && currentObject != o)
      currentObject.Return();

    o.transform.parent = transform;
    currentObject = o;
    // Returns the tween id so the object can stop this move later.
    return GoKitLite.instance.localPositionTo(o.transform, 0.25f, bounds.center, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                              .getId();
  }

  public void RemoveObject() {
    currentObject = null;
  }

  public void ReturnCurrentObject() {
    if (currentObject == null)
      return;

    currentObject.Return();
    currentObject = null;
  }
}
