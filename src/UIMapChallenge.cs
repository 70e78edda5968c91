/*
 * Level marker that pulses while not passed and its tower is unlocked. It is labelled with the
 * tower's name.
 */
using UnityEngine;

public class UIMapChallenge : UIMapLevel {

	public override bool pulsing {
		get { return !passed && tower.unlocked; }
	}
	
	protected override void SetLabelText () {

		_label.SetText(tower.displayName);
	}
} 
