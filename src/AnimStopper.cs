/*
 * On destroy, stops all GoKitLite tweens unless the tween instance is already gone.
 */
using UnityEngine;

public class AnimStopper : MonoBehaviour
{
    void OnDestroy()
    {
        if (!GoKitLite.instance)
        {
            return;
        }
        GoKitLite.instance.stopAllTweens(false);
    }
}
