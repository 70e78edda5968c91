using UnityEngine;

public class UICustomizerTransition : MonoBehaviour {
  public Camera transitionCamera;
  public Mannequin transitionPenguin;

  protected Transform _penguinTransform;
  protected Vector3 _startingPosition;
  protected Vector3 _endingPosition;
  protected Vector3 _startingRotation;
  protected Vector3 _endingRotation;
  protected Vector3 _startingScale;
  protected Vector3 _endingScale;
  protected Matrix4x4 _startingMatrix;
  protected Matrix4x4 _endingMatrix;
  protected Quaternion _startingCameraRotation;
  protected Quaternion _endingCameraRotation;

  private void Awake() {
    _penguinTransform = transitionPenguin.transform;
  }

  public void Transition(Camera startingCamera, Camera endingCamera, Transform start, Transform end, PenguinCustomizationInfo info, System.Action callback) {
    InputManager.allowInput = false;

    transitionPenguin.Outfit(info);

    var cameraTransform = transitionCamera.transform;
    var startTransform = startingCamera.transform;
    var endTransform = endingCamera.transform;
    _startingMatrix = startingCamera.projectionMatrix;
    _endingMatrix = endingCamera.projectionMatrix;
    _startingCameraRotation = startTransform.rotation;
    _endingCameraRotation = endTransform.rotation;
    // Projects the world position into the start camera's normalized device coordinates.
    _startingPosition = (startingCamera.projectionMatrix * startingCamera.worldToCameraMatrix).MultiplyPoint(start.position);
    _endingPosition = (endingCamera.projectionMatrix * endingCamera.worldToCameraMatrix).MultiplyPoint(end.position);
    // The start depth is replaced by 85% of the end depth.
    _startingPosition.z = _endingPosition.z * 0.85f;
    _startingRotation = start.eulerAngles;
    // Adding 360 to y makes the linear Euler blend turn the penguin one full spin, e.g. from 0 to
    // 360.
    _endingRotation = end.eulerAngles + new Vector3(0f, 360f, 0f);
    _startingScale = start.localScale;
    _endingScale = end.localScale;

    transitionCamera.enabled = true;

    GoKitLite.instance.customAction(cameraTransform, 0.4f, DoTransition, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                      .setCompletionHandler((t) => {
                        InputManager.allowInput = true;
                        transitionCamera.enabled = false;
                        if (callback != null)
                          callback();
                      });
  }

  public void Back(Camera startingCamera, Transform start, PenguinCustomizationInfo info, System.Action callback) {
    InputManager.allowInput = false;

    transitionPenguin.Outfit(info);

    // The start stored by Transition becomes the target, so the penguin returns to where that
    // transition began.
    _endingPosition = _startingPosition;
    // Subtracting 360 spins the penguin back the opposite way.
    _endingRotation = _startingRotation + new Vector3(0f, -360f, 0f);
    _endingScale = _startingScale;

    _startingPosition = (startingCamera.projectionMatrix * startingCamera.worldToCameraMatrix).MultiplyPoint(start.position);
    _startingRotation = start.eulerAngles;
    _startingScale = start.localScale;

    // The camera blend runs in reverse, from the ending camera's projection and rotation back to
    // the starting one's.
    var tempMatrix = _startingMatrix;
    _startingMatrix = _endingMatrix;
    _endingMatrix = tempMatrix;

    var tempQuat = _startingCameraRotation;
    _startingCameraRotation = _endingCameraRotation;
    _endingCameraRotation = tempQuat;

    transitionCamera.enabled = true;

    GoKitLite.instance.customAction(transitionCamera.transform, 0.4f, DoTransition, 0f, GoKitLiteEasing.Quadratic.EaseOut)
                      .setCompletionHandler((t) => {
                        InputManager.allowInput = true;
                        transitionCamera.enabled = false;
                        if (callback != null)
                          callback();
                      });
  }

  /// <summary>
  /// t runs eased from 0 to 1. Projection and rotation are applied before the inverse is taken,
  /// because the position comes from unprojecting through the camera's current view-projection.
  /// E.g. at t 0.5 the midpoint of the two stored points is unprojected through the half-blended
  /// camera.
  /// </summary>
  protected void DoTransition(Transform tran, float t) {
    _penguinTransform.eulerAngles = Vector3.Lerp(_startingRotation, _endingRotation, t);
    _penguinTransform.localScale = Vector3.Lerp(_startingScale, _endingScale, t);

    var matrix = GRUtils.MatrixLerp(_startingMatrix, _endingMatrix, t);
    transitionCamera.projectionMatrix = matrix;

    tran.rotation = Quaternion.Lerp(_startingCameraRotation, _endingCameraRotation, t);

    var inverse = (transitionCamera.projectionMatrix * transitionCamera.worldToCameraMatrix).inverse;
    var pos = inverse.MultiplyPoint(Vector3.Lerp(_startingPosition, _endingPosition, t));
    _penguinTransform.position = pos;
  }
}
