/*
 * A toggle that turns gameplay video recording on or off. It starts from the saved recording
 * setting, is hidden unless recording is both supported and unlocked, and shows its icon turned
 * 180 degrees when off. While it is selected, the recording label blinks, switching every 0.15
 * seconds.
 */
using UnityEngine;

public class UIRecordButton : UIToggleButton {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Transform icon;
	public GameObject recordingText;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected int _rotateAnim;
	protected float _nextBlinkTime;

	//---------------------------------------
	// Functions
	//---------------------------------------

	public override bool selected
	{
		set
		{
			base.selected = value;
			
			icon.localEulerAngles = _selected ? Vector3.zero : new Vector3(0f, 180f, 0f);
		}
	}
	
	void Start()
	{
		// Setting selected through the property places the icon to match, without a tween.
		selected = GRVideoRecording.record;

		gameObject.SetActive(GRVideoRecording.recordingSupported && ProgressKeeper.recordingUnlocked);
		
		recordingText.SetActive(false);
	}
	
	void Update()
	{
		if(!_selected) return;
		
		if(Time.time < _nextBlinkTime) return;
		
		recordingText.SetActive(!recordingText.activeSelf);
		_nextBlinkTime = Time.time + 0.15f;
	}

	protected override void OnClick()
	{
		base.OnClick();

		GoKitLite.instance.stopTween(_rotateAnim, false);
		_rotateAnim = GoKitLite.instance.localRotationTo(icon, 0.25f, _selected ? Vector3.zero : new Vector3(0f, 180f, 0f), 0f, GoKitLiteEasing.Back.EaseOut, false, false).getId();

		// The new selection is written back to the recording setting.
		GRVideoRecording.record = _selected;
		
		recordingText.SetActive(_selected);
		
		// The blink timer restarts, so the label stays visible for 0.15 seconds after recording is
		// turned on.
		_nextBlinkTime = Time.time + 0.15f;
	}
}
