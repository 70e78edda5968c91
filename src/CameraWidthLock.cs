using UnityEngine;

[ExecuteInEditMode]
/// Camera component that locks the width of the screen,
/// adjusts the camera height to achieve this.
public class CameraWidthLock : MonoBehaviour
{
   public float width = 30f;

   // Use this for initialization
   void Awake()
   {
      UpdateCameraSize();
   }

   protected void UpdateCameraSize()
   {
      Camera cam = camera;
      if (!cam) return;

      // orthographicSize is half the view height, so the visible width is 2 * width.
      cam.orthographicSize = width / cam.aspect;
   }
}
