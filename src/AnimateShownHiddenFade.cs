/*
 * Tweens one float property of a renderer's material with GoKitLite, moving it between its
 * starting value and hiddenValue. The object is deactivated when a hide finishes. Awake reads the
 * default value and applies the hidden value at once if defaultHidden is set. Show and Hide set
 * the end value and start a tween from the current value, so an interrupted transition continues
 * from where it stopped. FinishAnim clears the tween id, deactivates the object after a hide and
 * fires the pending callback.
 */
using UnityEngine;
using System.Collections;

public class AnimateShownHiddenFade : MonoBehaviour
{
    public string fadeParameter = "_Fade";

    public float showDelay = 0f;
    public float hideDelay = 0f;
    public bool ignoreTimescale = false;
    public SerializedGoKitEasing showFunction;
    public SerializedGoKitEasing hideFunction;

    public float hiddenValue = 0f;
    public float showDuration = 0.2f;
    public float hideDuration = 0.2f;
    public bool defaultHidden = true;
    public Renderer materialRenderer;

    protected int _anim;
    protected Material _material;
    protected float _defaultValue;

    protected float _startingValue;
    protected float _endingValue;
    protected System.Action _callback;

    public bool shown { get; protected set; }

    void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so the changes do not
        // reach other renderers sharing the asset.
        _material = materialRenderer.material;
        _defaultValue = _material.GetFloat(fadeParameter);

        shown = !defaultHidden;

        if (defaultHidden)
        {
            _material.SetFloat(fadeParameter, hiddenValue);
        }
    }

    /// <summary>
    /// Tests defaultHidden rather than shown, so the object is deactivated after its first frame
    /// even if Show ran during that frame.
    /// </summary>
    IEnumerator Start()
    {
        yield return 0;

        if (defaultHidden)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void Show(System.Action callback = null)
    {
        shown = true;
        _endingValue = _defaultValue;
        gameObject.SetActive(true);
        _callback = callback;
        Animate(showDuration, showDelay, showFunction.function);
    }

    public virtual void Hide(System.Action callback = null)
    {
        shown = false;
        _endingValue = hiddenValue;
        _callback = callback;
        Animate(hideDuration, hideDelay, hideFunction.function);
    }

    public virtual void SnapShow()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _anim = -1;
        shown = true;
        gameObject.SetActive(true);
        _material.SetFloat(fadeParameter, _defaultValue);
    }

    public virtual void SnapHide()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _anim = -1;
        shown = false;
        // Deactivates immediately, whereas Hide waits for the tween to end.
        gameObject.SetActive(false);
        _material.SetFloat(fadeParameter, hiddenValue);
    }

    protected virtual void Animate(float duration, float delay, System.Func<float, float, float> easing)
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }

        _startingValue = _material.GetFloat(fadeParameter);
        _anim = GoKitLite.instance.customAction(transform, duration, DoAnim, delay, easing, ignoreTimescale).setCompletionHandler(FinishAnim).getId();
    }

    protected virtual void DoAnim(Transform tran, float t)
    {
        // Mathf.Lerp clamps t to 0..1, so an overshooting easing such as Back cannot push the
        // value past either end.
        _material.SetFloat(fadeParameter, Mathf.Lerp(_startingValue, _endingValue, t));
    }

    protected virtual void FinishAnim(Transform t)
    {
        _anim = -1;
        if (!shown)
        {
            gameObject.SetActive(false);
        }

        // Cleared before the call so a callback that starts a new transition keeps its own
        // callback.
        System.Action callback = _callback;
        _callback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
