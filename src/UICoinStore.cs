/*
 * Slides a coin store into view by tweening the HUD camera down to a panel placed below its
 * default view, and tweens the camera back on hide. Start places the panel and a buffer, hooks
 * list refreshes to the purchase system's refresh event, fills the list and builds a hidden
 * background quad. Show and Hide share one tween id, so starting either move stops any move still
 * running. The completion handler tells the ads system which way the store went and disables the
 * background only after the camera has returned.
 */
using UnityEngine;

public class UICoinStore : MonoBehaviour {
  public Camera hudCamera;
  public UICoinList coinList;
  public AnimateShownHidden button;
  public Transform buffer;
  public AnimateShownHidden bufferAnim;
  public Material backgroundMaterial;
  public float padding;
  public float showDuration = 0.075f;
  public float hideDuration = 0.075f;
  public float showDelay = 0.15f;
  public float hideDelay = 0.05f;

  public bool shown { get; protected set; }

  protected Vector3 _defaultCameraPosition;
  protected int _anim;
  protected GameObject _background;

  private void Start() {
    _defaultCameraPosition = hudCamera.transform.position;
    _anim = -1;

    Vector3 pos = _defaultCameraPosition;
    // orthographicSize is half the view height, so this drops the panel one full view plus padding
    // below the camera; e.g. size 5 and padding 1 puts it 11 units lower.
    pos.y -= ((hudCamera.orthographicSize * 2) + padding);
    pos.z = transform.position.z;
    transform.position = pos;

    // The buffer sits half a view plus padding above the panel, in the gap between the panel and
    // the default view.
    buffer.position = pos + new Vector3(0f, hudCamera.orthographicSize + padding, 0f);

    // Removed again in OnDestroy so a destroyed store is not called.
    AdventureBeaksIAP.onRefresh += RefreshList;

    coinList.Initialize();
    coinList.Refresh();

    CreateBackground();
  }

  private void OnDestroy() {
    AdventureBeaksIAP.onRefresh -= RefreshList;
  }

  public void Show() {
    shown = true;
    AdventureBeaksIAP.RefreshCoinsList();
    coinList.Refresh();

    Transform cameraTransform = transform;
    // The camera takes this panel's x and y but keeps its own z, so it ends centred on the store.
    Vector3 pos = new Vector3(cameraTransform.position.x, cameraTransform.position.y, _defaultCameraPosition.z);

    bufferAnim.Show(null);
    coinList.Show(null);
    button.Hide(null);
    _background.SetActive(true);

    // _anim is -1 when no tween runs; stopping the old one keeps two tweens from moving the camera
    // at once.
    if (_anim != -1)
      GoKitLite.instance.stopTween(_anim);

    _anim = GoKitLite.instance.positionTo(hudCamera.transform, showDuration, pos, showDelay,
                                          GoKitLiteEasing.Quadratic.EaseInOut)
                              .setCompletionHandler(OnAnimFinished)
                              .getId();
  }

  public void Hide() {
    shown = false;

    bufferAnim.Hide(null);
    coinList.Hide(null);

    if (_anim != -1)
      GoKitLite.instance.stopTween(_anim);

    _anim = GoKitLite.instance.positionTo(hudCamera.transform, hideDuration, _defaultCameraPosition, hideDelay,
                                          GoKitLiteEasing.Quadratic.EaseInOut)
                              .setCompletionHandler(OnAnimFinished)
                              .getId();
  }

  public void PurchaseItem(StoreItem item) {
    UIIAPBlocker.instance.PurchaseItem(item);
  }

  /// <summary>
  /// Runs after either move, and shown tells which one finished. The background stays active during
  /// the hide tween and is switched off only here.
  /// </summary>
  protected void OnAnimFinished(Transform t) {
    _anim = -1;
    if (shown)
      AdventureBeaksAds.EnterCoinStore();
    else {
      AdventureBeaksAds.ExitCoinStore();
      _background.SetActive(false);
    }
  }

  protected void RefreshList() {
    coinList.Refresh();
  }

  protected void CreateBackground() {
    // Half-extents of the quad: half the view height plus half the padding, widened by the camera
    // aspect, so it slightly overfills the view.
    float height = hudCamera.orthographicSize + (padding * 0.5f);
    float width = height * hudCamera.aspect;
    float depth = 24f;

    Mesh mesh = new Mesh();
    mesh.vertices = new Vector3[] {
      new Vector3(-width, height, depth),
      new Vector3(width, height, depth),
      new Vector3(-width, -height, depth),
      new Vector3(width, -height, depth)
    };
    // Two triangles that share vertices 1 and 2 cover the rectangle.
    mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
    mesh.uv = new Vector2[] {
      new Vector2(0f, 1f),
      new Vector2(1f, 1f),
      new Vector2(0f, 0f),
      new Vector2(1f, 0f)
    };

    // Instantiate makes a copy, so changing the texture scale leaves the shared material asset
    // untouched.
    Material material = Instantiate(backgroundMaterial) as Material;
    // Repeats the texture across the width by the aspect ratio so it keeps square proportions
    // instead of stretching.
    material.SetTextureScale("_MainTex", new Vector2(hudCamera.aspect, 1f));

    GameObject plane = new GameObject("_bgplane");
    plane.AddComponent<MeshFilter>().sharedMesh = mesh;
    plane.AddComponent<MeshRenderer>().sharedMaterial = material;
    plane.transform.parent = transform;
    plane.transform.localPosition = Vector3.zero;
    plane.transform.localRotation = Quaternion.identity;
    plane.layer = 31;

    BoxCollider collider = plane.AddComponent<BoxCollider>();
    // The collider matches the quad's width but is three half-heights tall, against the quad's
    // two.
    collider.size = new Vector3(width * 2, height * 3, 1f);

    _background = plane;
    _background.SetActive(false);
  }
}
