/*
 * Bonus node on the map. Once reachable, it shows the unlocked material and a click starts scene 2
 * for its world. Its unlock animation first runs along the path from a passed neighbour.
 */
using UnityEngine;

public class UIMapBonus : UIMapElement {
	
	public int worldIndex;
	
	public Material unlockedMaterial;

    public override void Refresh () {
	
		base.Refresh();
		
		if (unlocked) {
			renderer.sharedMaterial = unlockedMaterial;
		} else {
			return;
		}
	}
	
	void OnClick () {
	
		if (!unlocked) return;
		
		// No tower makes scene 2 run the bonus level of this world.
		GameState.currentWorld = ProgressKeeper.worldRegistry[worldIndex];
		GameState.currentTower = null;
		Application.LoadLevel(2);
	}
	
	/// <summary>
	/// Uses the first connection whose element is passed. With none, only the scale pop plays.
	/// Otherwise the path and the pop share one helper callback, and the pop waits 0.1 s per path
	/// point, so 5 points give 0.5 s.
	/// </summary>
	public override void Animate (System.Action callback) {

		// find first path with passed element behind it, start there

		MapConnection connection = null;
		for (int i = 0; i < connections.Length; i++) {
			if (connections[i].element.passed) {
				connection = connections[i];
				break;
			}
		}
		if (connection == null) {
			AnimateUnlocked(callback, 0f);
			return;
		}
		CallbackHelper helper = CallbackHelper.Get(callback, 2);
		connection.AnimateUnlockPath(helper.Callback);
		AnimateUnlocked(helper.Callback, connection.points.Length * 0.1f);
	}
	
	/// <summary>
	/// Scales up to 1.5x the captured scale after the delay and swaps to the unlocked material at
	/// the peak. It then scales back to the original before calling back.
	/// </summary>
	protected void AnimateUnlocked (System.Action callback, float delay) {

		Vector3 originalScale = transform.localScale;
		GoKitLite.instance.scaleTo(transform, 0.15f, originalScale * 1.5f, delay, GoKitLiteEasing.Quadratic.EaseOut, false, false)
			.setCompletionHandler((tran) => {
				renderer.sharedMaterial = unlockedMaterial;
				GoKitLite.instance.scaleTo(tran, 0.15f, originalScale, 0f, GoKitLiteEasing.Quadratic.EaseOut, false, false)
					.setCompletionHandler((t) => {
						if (callback != null) callback(); });
			});
	}
}
