/*
 * Manages level labels for each world and their fade. SetWorldData builds one hidden label per
 * level of a world. SelectWorld shows only that world's labels, records the map camera and fades
 * them in, and LateUpdate repositions labels every frame. Fading tweens _FadeValue on private
 * copies of the label and artifact materials and forwards the value to friend labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldLabelCollection {

	public List<UIMapLevel> levels;
	
	public List<UIMapGate> gates;
	
	public UIMapLabel[] labels;
	
	/// <summary>
	/// One label is created per level, while gates are stored but get none. Labels start parented
	/// to the manager at local zero until their first position update.
	/// </summary>
	public WorldLabelCollection (List<UIMapLevel> l, List<UIMapGate> g,
	                      UIMapLabelManager m, UIMapLabel labelPrefab) {
		
		levels = l;
		gates = g;
		labels = new UIMapLabel[levels.Count];
		Transform pt = m.transform;
		for (int i = 0; i < labels.Length; i++) {
			labels[i] = Object.Instantiate(labelPrefab) as UIMapLabel;
			labels[i].Init(levels[i], m);
			labels[i].transform.parent = pt;
			labels[i].transform.localPosition = Vector3.zero;
		}
	}
	
	public void Show () {
		
		for (int i = 0; i < labels.Length; i++) {
			labels[i].gameObject.SetActive(true);
		}
	}
	
	public void Hide () {
		
		for (int i = 0; i < labels.Length; i++) {
			labels[i].gameObject.SetActive(false);
		}
	}
	
	public void Update () {

		for (int i = 0; i < labels.Length; i++) {
			labels[i].UpdatePosition();
		}
	}
}

public class UIMapLabelManager : MonoBehaviour {
	
	public UIMapLabel labelPrefab;

	public UIFriendLabel friendLabelPrefab;

	public Material labelMaterialPrefab;

	public Material artifactMaterialPrefab;

	public Camera hudCamera;

	[HideInInspector]
	public Camera mapCamera;

	protected WorldLabelCollection[] _labels;

	protected UIFriendLabel[] _friendLabels;

	protected int _fadeAnim;

	protected bool _labelsFaded = true;
	
	protected float _fadeValue = 1f;
	
	public Material labelMat { get; protected set; }

	public Material artifactMat { get; protected set; }

	/// <summary>
	/// The material copies let fades change these instances without touching the prefab assets.
	/// </summary>
	void Awake () {
		
		labelMat = Instantiate(labelMaterialPrefab) as Material;
		artifactMat = Instantiate(artifactMaterialPrefab) as Material;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	void OnDestroy () {
	
	}
	
	/// <summary>
	/// Runs after all Update calls, so labels follow camera moves made this frame. Worlds without
	/// data are skipped.
	/// </summary>
	void LateUpdate () {

		if (_labels == null) return;

		for (int i = 0; i < _labels.Length; i++) {
			if (_labels[i] == null) continue;
			_labels[i].Update();
		}

		if (_friendLabels == null) return;
		for (int i = 0; i < _friendLabels.Length; i++) {
			_friendLabels[i].UpdatePosition();
		}
	}

	/// <summary>
	/// SetWorldData must have created the array first, and world must be a valid index into it.
	/// </summary>
	public void SelectWorld (int world, Camera c) {
		
		// Hides every world's labels, shows the selected world's, then fades in.
		for (int i = 0; i < _labels.Length; i++) {
			if (_labels[i] == null) continue;
			_labels[i].Hide();
		}
		if (_labels[world] != null) _labels[world].Show();
		mapCamera = c;
		FadeLabels(true);
	}
	
	public void DeselectWorld () {
		
		FadeLabels(false);
	}

	public void SetWorldData (int world, List<UIMapLevel> l, List<UIMapGate> g) {
		
		// The first call sizes the array to the registered world count, and each call fills one
		// slot.
		if (_labels == null) _labels = new WorldLabelCollection[ProgressKeeper.worldRegistry.worlds.Length];
		
		_labels[world] = new WorldLabelCollection(l, g, this, labelPrefab);
		_labels[world].Hide();
	}
	
	/// <summary>
	/// _labelsFaded holds the target state, where true means faded in, and it starts as true with a
	/// value of 1. The material's current value becomes the tween's start point, so reversing a
	/// fade midway continues from where it was.
	/// </summary>
	public void FadeLabels (bool fadeIn) {
		
		if (_labelsFaded == fadeIn) return;
		GoKitLite.instance.stopTween(_fadeAnim, false);
		_labelsFaded = fadeIn;
		_fadeValue = labelMat.GetFloat("_FadeValue");
		GoKitLite.instance.customAction(transform, 0.2f, DoFade, 0f, GoKitLiteEasing.Quadratic.EaseOut, false);
	}
	
	protected void OnFriendsUpdated () {
		
		List<SocialUser> users = ProgressKeeper.socialProgress.friends;
		
		_friendLabels = new UIFriendLabel[users.Count];
	}

	/// <summary>
	/// Moves linearly from the start value to 1 when fading in, or to 0 when fading out. For
	/// example, a start of 0.4 fading in at t 0.5 gives 0.4 + 0.6 * 0.5 = 0.7.
	/// </summary>
	protected void DoFade (Transform tran, float t) {
		
		float fade = _labelsFaded ? 1f-_fadeValue : -_fadeValue;
		float val = _fadeValue + fade * t;
		labelMat.SetFloat("_FadeValue", val);
		artifactMat.SetFloat("_FadeValue", val);
		if (_friendLabels == null) return;
		for (int i = 0; i < _friendLabels.Length; i++) {
			_friendLabels[i].Fade(val);
		}
	}
}
