using UnityEngine;
using System.Collections;

/// <summary>
/// The iris transition between scenes: a mask whose round hole sits at this object's position and
/// has openScale as the scale at which the hole is wider than the screen. ZoomToPoint closes the
/// hole onto a point (before a scene is left), ZoomFromPoint opens it from one (after a scene is
/// entered) and then deactivates the mask. The callbacks load scenes and give input back, so they
/// always run: the tweens go through GoKitLite.
/// </summary>
public class LooneyTunes : MonoBehaviour
{
	public static LooneyTunes instance { get; protected set; }

	/// <summary>
	/// The camera that draws the mask; viewport points are read through it.
	/// </summary>
	public Camera irisCamera;
	public float openScale = 30f;

	protected Transform _transform;
	protected int _zoomAnim;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		_transform = transform;
	}

	void OnDestroy()
	{
		if (instance != this) return;

		instance = null;
	}

	/// <summary>
	/// Closes the iris onto the point over duration after delay. With ignoreTimeScale the zoom
	/// runs in real time, so it also ends while the game is paused. waitFrames are let pass
	/// before it starts, so the slow first frames of a scene do not swallow the animation.
	/// </summary>
	public void ZoomToPoint(Vector3 point, System.Action callback, ZoomSpace space, float duration, float delay, bool ignoreTimeScale, int waitFrames)
	{
		Zoom(point, callback, space, duration, delay, ignoreTimeScale, waitFrames, true);
	}

	/// <summary>
	/// Opens the iris from the point, as ZoomToPoint closes it; the mask is deactivated before the
	/// callback runs.
	/// </summary>
	public void ZoomFromPoint(Vector3 point, System.Action callback, ZoomSpace space, float duration, float delay, bool ignoreTimeScale, int waitFrames)
	{
		Zoom(point, callback, space, duration, delay, ignoreTimeScale, waitFrames, false);
	}

	protected void Zoom(Vector3 point, System.Action callback, ZoomSpace space, float duration, float delay, bool ignoreTimeScale, int waitFrames, bool close)
	{
		gameObject.SetActive(true);
		// A new zoom replaces one still running, whose callback is dropped.
		StopAllCoroutines();
		GoKitLite.init().stopTween(_zoomAnim, false);

		Vector3 position = space == ZoomSpace.VIEWPORT ? irisCamera.ViewportToWorldPoint(point) : point;
		position.z = _transform.position.z;
		_transform.position = position;
		_transform.localScale = close ? Vector3.one * openScale : Vector3.zero;

		StartCoroutine(DoZoom(callback, duration, delay, ignoreTimeScale, waitFrames, close));
	}

	protected IEnumerator DoZoom(System.Action callback, float duration, float delay, bool ignoreTimeScale, int waitFrames, bool close)
	{
		for (int i = 0; i < waitFrames; i++)
		{
			yield return null;
		}

		Vector3 target = close ? Vector3.zero : Vector3.one * openScale;
		_zoomAnim = GoKitLite.init().scaleTo(_transform, duration, target, delay, GoKitLiteEasing.Quadratic.EaseInOut, false, ignoreTimeScale).setCompletionHandler((t) =>
		{
			if (!close)
				gameObject.SetActive(false);

			if (callback != null)
				callback();
		}).getId();
	}
}
