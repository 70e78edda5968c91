using UnityEngine;

/// <summary>
/// Records gameplay video while the player has recording switched on. No recording plug-in ships
/// with this build, so recordingSupported is false: the toggle and the recording state are kept,
/// but nothing is captured and there is no recording to view.
/// </summary>
public class GRVideoRecording
{
	protected static bool _initialized = false;
	protected static bool _recording = false;
	protected static bool _paused = false;

	/// <summary>
	/// The player's toggle (UIRecordButton). Recording only starts when this is on.
	/// </summary>
	public static bool record { get; set; }

	/// <summary>
	/// Whether this device can record; UIRecordButton hides itself and recording treasures are
	/// swapped out when it cannot.
	/// </summary>
	public static bool recordingSupported
	{
		get{ return false; }
	}

	public static void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		
		_initialized = true;
		_recording = false;
		_paused = false;
	}

	/// <summary>
	/// Starts a new recording at the start of a run, if the player asked for one.
	/// </summary>
	public static void BeginRecording()
	{
		if (!recordingSupported || !record)
		{
			return;
		}
		
		_recording = true;
		_paused = false;
	}

	public static void PauseRecording()
	{
		if (!_recording)
		{
			return;
		}
		
		_paused = true;
	}

	public static void ResumeRecording()
	{
		if (!_recording)
		{
			return;
		}
		
		_paused = false;
	}

	/// <summary>
	/// Ends the current recording; it stays available to ViewLastRecording.
	/// </summary>
	public static void StopRecording()
	{
		_recording = false;
		_paused = false;
	}

	/// <summary>
	/// Opens the player for the last finished recording. Nothing was recorded here, so there is
	/// nothing to show.
	/// </summary>
	public static void ViewLastRecording()
	{
		if (!recordingSupported || _recording)
		{
			return;
		}
		
		Debug.Log("GRVideoRecording: no recording to view");
	}
}
