/*
 * A path dot that swaps to the unlocked material, either at once or animated. The animation scales
 * it to 1.5x over 0.15 s with the swap at the peak, scales it back, then runs the callback.
 */
using UnityEngine;

public class UIMapPathPoint : MonoBehaviour {
	
	public Material unlockedMaterial;
	
	public void Unlock()
	{
		renderer.sharedMaterial = unlockedMaterial;	
	}
	
	public void AnimateUnlock(System.Action callback, float delay)
	{
		Vector3 scale = transform.localScale;
		GoKitLite.instance.scaleTo(transform, 0.15f, scale*1.5f, delay, GoKitLiteEasing.Quadratic.EaseOut)
			.setCompletionHandler(delegate(Transform tran) {
				renderer.sharedMaterial = unlockedMaterial;
				
				GoKitLite.instance.scaleTo(tran, 0.15f, scale, 0, GoKitLiteEasing.Quadratic.EaseOut)
					.setCompletionHandler(delegate(Transform t) {
						if(callback != null)
							callback();
					});
			});
		
	}

}
