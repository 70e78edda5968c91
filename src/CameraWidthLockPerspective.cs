/*
 * Moves a perspective camera along its forward axis in Awake so the width seen at lockDepth
 * matches the width at the default aspect. For example, a default of 16:9 (1.7778) on a 4:3 screen
 * (1.3333) gives f = 1.3333; with lockDepth 10 the camera backs off 3.333 units.
 */
using UnityEngine;

/// Camera component that locks the width of the screen in a perspective camera.
public class CameraWidthLockPerspective : MonoBehaviour
{
   public const float ASPECT169 = 1.7777778f;
   public const float ASPECT32 = 1.5f;
   public const float ASPECT43 = 1.3333334f;

   public float lockDepth;
   public AspectRatio defaultAspect;

   // Use this for initialization
   void Awake()
   {
      UpdateCameraPosition();
   }

   protected void UpdateCameraPosition()
   {
      float baseAspect = 0f;
      switch (defaultAspect)
      {
      case AspectRatio.ASPECT169:
         baseAspect = ASPECT169;
         break;
      case AspectRatio.ASPECT32:
         baseAspect = ASPECT32;
         break;
      default:
         baseAspect = ASPECT43;
         break;
      }

      Camera cam = camera;
      float f = (baseAspect / cam.aspect);
      float newDepth = lockDepth * f;
      transform.position -= transform.forward * (newDepth - lockDepth);
   }
}
