/*
 * Gate node that opens once its world has enough collected artifacts or a linked store item is
 * purchased. Status comes from ProgressKeeper, where 2 means passed. Status 1 is written when the
 * unlock pop finishes and shows the shadow and the unlocked lock material. Refresh matches the
 * visuals to the status and queues the pop through the manager. Unlock saves status 2, blocks
 * input and plays the open sequence, which ends by refreshing every map element.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIMapGate : UIMapElement {

	public int artifacts;

	public string id;

	public string iapId;
	
	public int worldIndex;

	public AudioSource unlock;

	public Renderer lockRenderer;

	public GameObject shadowObject;

	public GameObject passedObject;
	
	public Material unlockedMaterial;
	
	public ParticleSystem unlockParticles;

	protected int _collectedArtifacts;

	protected int _gateStatus;
	
	protected bool _selected;

	/// <summary>
	/// True once the collected artifacts reach the required count. For example, 3 of 3 is
	/// unlockable and 2 of 3 is not.
	/// </summary>
	public bool unlockable { get { return _collectedArtifacts >= artifacts; } }

	public override bool pulsing {	get { return !passed && unlocked && unlockable; } }

	public override bool passed {	get { return _gateStatus == 2; } }

	/// <summary>
	/// Null when no store id is set or when the store items have no entry for it.
	/// </summary>
	public StoreItem iapItem {
		get {
			if (String.IsNullOrEmpty(iapId)) return null;
			if (!GRInAppPurchase.items.ContainsKey(iapId)) return null;
			return GRInAppPurchase.items[iapId];
		}
	}

    public override void Refresh () {

		_gateStatus = ProgressKeeper.GetGateStatus(id);
		_collectedArtifacts = ProgressKeeper.worldRegistry[worldIndex].CollectedArtifacts();
		
		lockRenderer.gameObject.SetActive(_gateStatus != 2);
		shadowObject.SetActive(_gateStatus == 1);
		passedObject.SetActive(_gateStatus == 2);
		
		// A status-0 gate that has just become reachable checks for a purchase and asks the
		// manager to animate it. It returns before the connection paths are refreshed.
		if (_gateStatus == 0) {
			if (unlocked) {
				CheckIAPUnlock();
				manager.AnimateElement(this);
				return;
			}
		} else if (_gateStatus == 1) {
			// For status 1 the lock uses the unlocked material. A purchased store item switches
			// the gate straight to the passed look.
			lockRenderer.sharedMaterial = unlockedMaterial;
			if (CheckIAPUnlock()) { 
				_transform.localScale = Vector3.one;
				_levelHightlight.localScale = Vector3.zero;
				
				lockRenderer.gameObject.SetActive(false);
				passedObject.SetActive(true);
			}
		}
		
		base.Refresh();
	}
	
	public override void Animate (Action callback) {

		// find first path with passed element behind it, start there

		MapConnection connection = null;
		for (int i = 0; i < connections.Length; i++) {
			if (connections[i].element.passed) {
				connection = connections[i];
				break;
			}
		}
		if (connection == null) {
			AnimateUnlocked(callback, 0f);
			return;
		}
		CallbackHelper helper = CallbackHelper.Get(callback, 2);
		connection.AnimateUnlockPath(helper.Callback);
		AnimateUnlocked(helper.Callback, connection.points.Length * 0.1f);
	}
	
	/// <summary>
	/// Orders gates by world index, then by required artifacts. This gate sorts before any object
	/// that is not a gate.
	/// </summary>
	public override int CompareTo(object obj) {

		UIMapGate gate = obj as UIMapGate;
		if (gate == null) return -1;
		if (worldIndex > gate.worldIndex) return 1;
		if (worldIndex < gate.worldIndex) return -1;
		if (artifacts > gate.artifacts) return 1;
		if (artifacts < gate.artifacts) return -1;
		return 0;
	}
	
	/// <summary>
	/// Does nothing for gates that are passed or unreachable, or when the status write returns
	/// false. Input stays blocked until DoUnlock finishes and refreshes the map.
	/// </summary>
	public void Unlock (Action callback) {
		
		if (passed || !unlocked) return;
		if (!ProgressKeeper.SetGateStatus(this, 2)) return;
		_transform.localScale = Vector3.one;
		_levelHightlight.localScale = Vector3.zero;
		unlock.Play();
		_gateStatus = 2;
		
		InputManager.allowInput = false;
		
		StartCoroutine(DoUnlock(callback));
	}
	
	public void Select () {
		
		_selected = true;
	}
	
	public void Deselect () {
		
		_selected = false;
	}
	
	/// <summary>
	/// Particles start, the lock gives way to the passed object after 0.1 s, and the callback runs
	/// after another 0.1 s. With refresh false, input is left as it is and elements are not
	/// refreshed.
	/// </summary>
	protected IEnumerator DoUnlock (Action callback, bool refresh = true) {
		
		ParticleSystem system = Instantiate(unlockParticles, transform.position, Quaternion.identity) as ParticleSystem;
		system.Play();
		
		yield return new WaitForSeconds(0.1f);
		
		lockRenderer.gameObject.SetActive(false);
		passedObject.SetActive(true);
		
		yield return new WaitForSeconds(0.1f);
		
		if (callback != null) callback();
		
		if (refresh) {
			InputManager.allowInput = true;
			
			manager.RefreshElements(true);
		}
	}

	protected void AnimateUnlocked (Action callback, float delay) {
	
		Vector3 originalScale = transform.localScale;
		GoKitLite.instance.scaleTo(transform, 0.15f, originalScale * 1.5f, delay, GoKitLiteEasing.Quadratic.EaseOut, false, false)
			.setCompletionHandler((tran) => {
				shadowObject.SetActive(true);
				lockRenderer.sharedMaterial = unlockedMaterial;
				GoKitLite.instance.scaleTo(tran, 0.15f, originalScale, 0f, GoKitLiteEasing.Quadratic.EaseOut, false, false)
					.setCompletionHandler((t) => {
						// If the gate became passed during the pop, for example through a
						// purchase, it plays the open sequence without a map refresh instead of
						// saving status 1.
						if (_gateStatus != 2) {
							_gateStatus = 1;
							ProgressKeeper.SetGateStatus(this, _gateStatus);
							if (callback != null) callback();
						} else {
							StartCoroutine(DoUnlock(callback, false));
						}
					});
			});
	}
	
	/// <summary>
	/// Returns true only when it marks a reachable, not-yet-passed gate as passed because its store
	/// item is purchased.
	/// </summary>
	protected bool CheckIAPUnlock () {

		if (!unlocked) return false;
		if (_gateStatus == 2) return false;
		StoreItem item = iapItem;
		if (item != null && item.purchased) {
			_gateStatus = 2;
			ProgressKeeper.SetGateStatus(this, _gateStatus);
			return true;
		}
		return false;
	}
}
