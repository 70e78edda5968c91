/*
 * Shakes the camera through static calls: Shake sets a shared timer and strength, and each
 * LateUpdate while time remains adds a random offset within a circle of that radius to the local
 * position. Shake and Stop do nothing until an instance has woken, and a frame with zero deltaTime
 * cancels the shake.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	public const float defaultShakeTime = 0.25f;
	public const float defaultShakeAmount = 0.2f;

	private Transform cameraTransform;
	private static float timer;
	private static float shakeAmount;

	private static CameraShake instance = null;

	void Awake () 
	{
		if (!instance)
			instance = this;
		timer = -1;
		cameraTransform = transform;
	}

	void LateUpdate() 
	{
		if (timer <= 0)
			return;
		if (Time.deltaTime == 0) {
			timer = -1;
			return; //pausing would skip the transition if not for this
		}
		timer -= Time.deltaTime;
		Vector3 v = Random.insideUnitCircle * shakeAmount;
		cameraTransform.localPosition += v;
	}

	public static void Shake(float t = CameraShake.defaultShakeTime, float amount = CameraShake.defaultShakeAmount) {
		if (instance == null)
			return;
		timer = t;
		shakeAmount = amount;
	}

	public static void Stop() {
		if (instance == null)
			return;
		timer = -1;
	}
}
