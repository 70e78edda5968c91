/*
 * Stores camera poses (position, rotation and projection) and either applies one at once or
 * animates toward it with a GoKitLite custom action. TransitionToState saves the current pose as
 * the start and the chosen state as the end in fields. The tween then calls DoTransition on each
 * step to interpolate between them. Awake must run before either call, since it caches the
 * transform and camera those methods use.
 */
using UnityEngine;
using System;

/// <summary>
/// Records a set of Camera states, transitions between them.
/// </summary>
public class CameraStateRecorder : MonoBehaviour
{

   public CameraStateRecorder()
   {

   }

   [HideInInspector]
   [SerializeField]
   protected CameraState[] _states;

   protected Transform _transform;
   protected Camera _camera;
   /// <summary>
   /// Id of the running transition tween, or -1 when none is running; the completion handler sets
   /// it back to -1.
   /// </summary>
   protected int _anim;

   protected Vector3 _startPos;
   protected Vector3 _endPos;

   protected Quaternion _startRot;
   protected Quaternion _endRot;

   protected Matrix4x4 _startProj;
   protected Matrix4x4 _endProj;

   void Awake()
   {
      _camera = camera;
      _transform = transform;
      _anim = -1;
   }

   public void SnapToState(int ind)
   {
      if (ind >= _states.Length || ind < 0) return;

      _transform.position = _states[ind].position;
      _transform.rotation = _states[ind].rotation;
      _camera.projectionMatrix = _states[ind].GetProjection(_camera.aspect);
   }

   public void TransitionToState(int ind, float duration, float delay, Func<float,float,float> easeFunction, Action callback)
   {
      if (ind >= _states.Length || ind < 0) return;

      // Stopping an unfinished transition first means the new one starts from the camera's
      // current, partly interpolated pose.
      if (_anim != -1)
         GoKitLite.instance.stopTween(_anim, false);

      _startPos = _transform.position;
      _endPos = _states[ind].position;

      _startRot = _transform.rotation;
      _endRot = _states[ind].rotation;

      _startProj = _camera.projectionMatrix;
      _endProj = _states[ind].GetProjection(_camera.aspect);

      _anim = GoKitLite.instance.customAction(_transform, duration, DoTransition, delay, easeFunction, false).setCompletionHandler((t) => {
         _anim = -1;
         if (callback != null)
            callback();
      }).getId();
   }

   protected void DoTransition(Transform tran, float t)
   {
      _transform.position = VectorUtils.Lerp(_startPos, _endPos, t);
      _transform.rotation = Quaternion.Lerp(_startRot, _endRot, t);

      _camera.projectionMatrix = GRUtils.MatrixLerp(_startProj, _endProj, t);
   }
}
