/*
 * Moves, rotates and scales a transform between two local poses using GoKitLite tweens: a default
 * pose captured in Awake and a hidden pose offset from it. Show and Hide record the target pose
 * and hand DoAnim to GoKitLite as a per-frame callback. DoAnim interpolates from the pose captured
 * when the tween starts. FinishAnim clears the tween id, deactivates the object after a hide and
 * fires the stored callback. The snap methods stop any tween and jump straight to a pose. All
 * these paths share the tween id in _anim, the start and target poses and the pending callback, so
 * starting a new transition stops the previous tween first.
 */
using UnityEngine;
using System.Collections;

public class AnimateShownHidden : MonoBehaviour
{
    public float showDelay = 0f;
    public float hideDelay = 0f;
    public bool ignoreTimescale = false;
    public bool alwaysActive = false;
    public SerializedGoKitEasing showFunction;
    public SerializedGoKitEasing hideFunction;

    /// <summary>
    /// Hidden offsets: position and rotation are added to the default, while scale multiplies it
    /// per axis, so a default scale of (2,2,2) with hiddenScale (0,0,1) hides at (0,0,2).
    /// </summary>
    public Vector3 hiddenPosition = Vector3.zero;
    public Vector3 hiddenRotation = Vector3.zero;
    public Vector3 hiddenScale = Vector3.one;
    public float showDuration = 0.2f;
    public float hideDuration = 0.2f;
    public bool defaultHidden = true;

    protected Transform _transform;
    /// <summary>
    /// Id of the running GoKitLite tween, or -1 once it has finished or been stopped.
    /// </summary>
    protected int _anim;
    protected Vector3 _defaultPosition;
    protected Vector3 _defaultRotation;
    protected Vector3 _defaultScale;
    protected Vector3 _startPosition;
    protected Vector3 _startRotation;
    protected Vector3 _startScale;
    protected Vector3 _targetPosition;
    protected Vector3 _targetRotation;
    protected Vector3 _targetScale;
    /// <summary>
    /// Callback for the current transition; each Show or Hide replaces it, so only the latest
    /// caller is notified.
    /// </summary>
    protected System.Action _callback;

    public bool shown { get; protected set; }

    protected virtual void Awake()
    {
        _transform = transform;
        _defaultPosition = _transform.localPosition;
        _defaultRotation = _transform.localEulerAngles;
        _defaultScale = _transform.localScale;
        _anim = -1;
        shown = !defaultHidden;
    }

    /// <summary>
    /// A default-hidden object snaps to its hidden pose here and is deactivated one frame later;
    /// deactivation is skipped if alwaysActive is set or Show ran in between.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        OnStart();

        if (shown)
        {
            yield break;
        }

        _transform.localPosition = _defaultPosition + hiddenPosition;
        _transform.localEulerAngles = _defaultRotation + hiddenRotation;
        _transform.localScale = Vector3.Scale(_defaultScale, hiddenScale);

        yield return 0;

        if (!alwaysActive && !shown)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// Activates the object before tweening, because Start, SnapHide or FinishAnim may have
    /// deactivated it.
    /// </summary>
    public virtual void Show(System.Action callback = null)
    {
        shown = true;
        _targetPosition = _defaultPosition;
        _targetRotation = _defaultRotation;
        _targetScale = _defaultScale;
        gameObject.SetActive(true);
        _callback = callback;
        Animate(showDuration, showDelay, showFunction.function);
    }

    /// <summary>
    /// Leaves the object active during the tween; deactivation happens in FinishAnim unless
    /// alwaysActive is set.
    /// </summary>
    public virtual void Hide(System.Action callback = null)
    {
        shown = false;
        _targetPosition = _defaultPosition + hiddenPosition;
        _targetRotation = _defaultRotation + hiddenRotation;
        _targetScale = Vector3.Scale(_defaultScale, hiddenScale);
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
        _transform.localPosition = _defaultPosition;
        _transform.localEulerAngles = _defaultRotation;
        _transform.localScale = _defaultScale;
        gameObject.SetActive(true);
    }

    public virtual void SnapHide()
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _anim = -1;
        shown = false;
        _transform.localPosition = _defaultPosition + hiddenPosition;
        _transform.localEulerAngles = _defaultRotation + hiddenRotation;
        _transform.localScale = Vector3.Scale(_defaultScale, hiddenScale);
        if (!alwaysActive)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The extra delay is added to showDelay, so showDelay 0.1 with delay 0.5 starts the tween
    /// after 0.6.
    /// </summary>
    public virtual void ShowDelayed(System.Action callback, float delay)
    {
        shown = true;
        _targetPosition = _defaultPosition;
        _targetRotation = _defaultRotation;
        _targetScale = _defaultScale;
        gameObject.SetActive(true);
        _callback = callback;
        Animate(showDuration, showDelay + delay, showFunction.function);
    }

    public virtual void HideDelayed(System.Action callback, float delay)
    {
        shown = false;
        _targetPosition = _defaultPosition + hiddenPosition;
        _targetRotation = _defaultRotation + hiddenRotation;
        _targetScale = Vector3.Scale(_defaultScale, hiddenScale);
        _callback = callback;
        Animate(hideDuration, hideDelay + delay, hideFunction.function);
    }

    /// <summary>
    /// Re-captures the current local pose as the default; refused while a tween runs, since the
    /// transform would hold an interpolated pose.
    /// </summary>
    public virtual void SetDefaults()
    {
        if (_anim != -1)
        {
            Debug.LogWarning("Can't set anim defaults while animating");
            return;
        }
        _defaultPosition = _transform.localPosition;
        _defaultRotation = _transform.localEulerAngles;
        _defaultScale = _transform.localScale;
    }

    protected virtual void Animate(float duration, float delay, System.Func<float, float, float> easing)
    {
        if (_anim != -1)
        {
            GoKitLite.instance.stopTween(_anim);
        }
        _startPosition = _transform.localPosition;
        // Hiding starts rotation from the current angles, but showing always starts it from the
        // hidden rotation, so a show that interrupts a hide first jumps rotation to the hidden
        // angles.
        if (!shown)
        {
            _startRotation = _transform.localEulerAngles;
        }
        else
        {
            _startRotation = _defaultRotation + hiddenRotation;
        }
        _startScale = _transform.localScale;
        _anim = GoKitLite.instance.customAction(_transform, duration, DoAnim, delay, easing, ignoreTimescale).setCompletionHandler(FinishAnim).getId();
    }

    /// <summary>
    /// Position, Euler angles and scale are interpolated independently with the eased t that
    /// GoKitLite supplies.
    /// </summary>
    protected virtual void DoAnim(Transform tran, float t)
    {
        _transform.localPosition = VectorUtils.Lerp(_startPosition, _targetPosition, t);
        _transform.localEulerAngles = VectorUtils.Lerp(_startRotation, _targetRotation, t);
        _transform.localScale = VectorUtils.Lerp(_startScale, _targetScale, t);
    }

    protected virtual void FinishAnim(Transform t)
    {
        _anim = -1;

        if (!shown && !alwaysActive)
        {
            gameObject.SetActive(false);
        }

        // The field is cleared before the call, so a callback that starts another Show or Hide
        // keeps its own new callback.
        System.Action callback = _callback;
        _callback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
