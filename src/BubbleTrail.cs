/*
 * A pooled bubble trail. Attach parents it to a transform, clears the trail points and fades it in
 * over 0.1 s. Detach waits for a delay, unparents it and fades it out from its current fade level.
 * The completion handler returns the object to the pool only if it is unparented by then. Each
 * frame, LateUpdate scrolls the trail texture by the distance moved plus a small drift.
 */
using UnityEngine;
using System.Collections;

public class BubbleTrail : RecycleableObject
{
	public MeshTrail trail;

	protected Vector3 _lastPosition;
	protected Material _mat;
	protected float _startFade;
	protected float _endFade;
	protected int _fadeAnim = -1;

	protected override void Awake()
	{
		base.Awake();
		// The renderer's material property returns a per-instance material, so scrolling one trail
		// does not affect others.
		_mat = trail.renderer.material;
	}

	protected void LateUpdate()
	{
		float travelDistance = Vector3.Distance(_lastPosition, _transform.position);
		// Scrolls by the distance moved plus 1 unit per second. A trail standing still drifts
		// about 1 unit of offset per second.
		_mat.mainTextureOffset += new Vector2(-(travelDistance + 1f * Time.deltaTime), 0f);
		_lastPosition = _transform.position;
	}

	public void Attach(Transform t, Vector3 dir)
	{
		_transform.parent = t;
		_transform.localPosition = Vector3.zero;
		_lastPosition = _transform.position;
		trail.ZeroPoints(dir);
		
		_startFade = 0;
		_endFade = 1;

		if (_fadeAnim != -1)
			_fadeAnim = -1;
		
		_fadeAnim = GoKitLite.instance.customAction(_transform, .1f, DoFade
		                                , 0f, GoKitLiteEasing.Quadratic.EaseOut)
						        .setCompletionHandler(AnimFinished)
							    .getId();
	}

	public void Detach(float delay = 0.3f)
	{
		StartCoroutine(DoDetach(delay));
	}

	protected IEnumerator DoDetach(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		_transform.parent = null;

		// The fade-out starts from the current fade value, so detaching halfway through a fade-in
		// does not jump.
		_startFade = trail.fade;
		_endFade = 0;

		// Stops the running tween so two tweens never drive trail.fade at the same time.
		if (_fadeAnim != -1)
		{
			GoKitLite.instance.stopTween(_fadeAnim, false);
			_fadeAnim = -1;
		}

		_fadeAnim = GoKitLite.instance.customAction(_transform, .1f, DoFade
		                                           , 0f, GoKitLiteEasing.Quadratic.EaseIn)
										.setCompletionHandler(AnimFinished)
							            .getId();
		
	}

	protected void DoFade(Transform tran, float t)
	{
		trail.fade = Mathf.Lerp(_startFade, _endFade, t);
	}
	
	protected void AnimFinished(Transform t)
	{
		_fadeAnim = -1;

		// Fade-in completions keep the trail alive. Only a detached trail goes back to the pool.
		if (_transform.parent == null)
		{
			Free();	
		}
	}

}
