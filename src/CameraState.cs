/*
 * Serializable snapshot of a camera's world position, rotation and projection settings. It can
 * rebuild a projection matrix or be applied back to a camera. One field holds either the
 * orthographic size or the field of view, depending on the mode.
 */
using UnityEngine;

[System.Serializable]
public class CameraState
{
    public Vector3 position;
    public Quaternion rotation;
    [HideInInspector]
    [SerializeField]
    protected bool _isOrthographic;
    [SerializeField]
    [HideInInspector]
    protected float _fovHeight;
    [HideInInspector]
    [SerializeField]
    protected float _nearClip;
    [HideInInspector]
    [SerializeField]
    protected float _farClip;

    public CameraState(Camera c)
    {
        position = c.transform.position;
        rotation = c.transform.rotation;
        _isOrthographic = c.isOrthoGraphic;
        // Orthographic cameras store orthographicSize, which is half the view height; perspective
        // cameras store the vertical field of view in degrees.
        _fovHeight = (_isOrthographic) ? c.orthographicSize : c.fieldOfView;
        _nearClip = c.nearClipPlane;
        _farClip = c.farClipPlane;
    }

    public bool isOrthographic
    {
        get
        {
            return _isOrthographic;
        }
    }

    public float fovHeight
    {
        get
        {
            return _fovHeight;
        }
    }

    public float nearClip
    {
        get
        {
            return _nearClip;
        }
    }

    public float farClip
    {
        get
        {
            return _farClip;
        }
    }

    public Matrix4x4 GetProjection(float aspect)
    {
        Matrix4x4 projection;
        if (_isOrthographic)
        {
            // Half-width is half-height times aspect, so size 5 and aspect 1.6 give a box from -8
            // to 8 across and -5 to 5 up.
            float x = _fovHeight * aspect;
            projection = Matrix4x4.Ortho(-x, x, -_fovHeight, _fovHeight, _nearClip, _farClip);
        }
        else
        {
            projection = Matrix4x4.Perspective(_fovHeight, aspect, _nearClip, _farClip);
        }
        return projection;
    }

    /// <summary>
    /// Applies only projection settings; position and rotation are not written back to the camera.
    /// </summary>
    public void ApplySettings(Camera c)
    {
        c.isOrthoGraphic = _isOrthographic;
        if (isOrthographic)
        {
            c.orthographicSize = _fovHeight;
        }
        else
        {
            c.fieldOfView = _fovHeight;
        }
        c.nearClipPlane = _nearClip;
        c.farClipPlane = _farClip;
    }
}
