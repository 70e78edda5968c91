/*
 * Moves its transform from its start local position to start plus offset and back, eased, in a
 * two-second loop.
 */
using UnityEngine;

public class Bounce : MonoBehaviour
{
    public Vector3 offset;

    protected Transform _transform;
    protected Vector3 _startPosition;
    protected Vector3 _endPosition;

    void Awake()
    {
        _transform = transform;
        _startPosition = _transform.localPosition;
        _endPosition = _startPosition + offset;
    }

    void Update()
    {
        // Uses real time, so the motion continues when the timescale is zero. At 3.5 s, t is 0.75,
        // which falls in the return half and becomes 0.5, the midpoint back.
        float t = Time.realtimeSinceStartup * 0.5f;
        t -= Mathf.Floor(t);
        if (t < 0.5f)
        {
            t *= 2f;
            t = GoKitLiteEasing.Quadratic.EaseInOut(t, 1f);
            _transform.localPosition = Vector3.Lerp(_startPosition, _endPosition, t);
        }
        else
        {
            t = (t - 0.5f) * 2f;
            t = GoKitLiteEasing.Quadratic.EaseInOut(t, 1f);
            _transform.localPosition = Vector3.Lerp(_endPosition, _startPosition, t);
        }
    }
}
