using UnityEngine;

/// <summary>
/// Records gameplay video through the Kamcord SDK while the player has recording switched on.
/// </summary>
public class GRVideoRecording
{
	protected static bool _initialized = false;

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
		get{ return Kamcord.IsEnabled(); }
	}

	public static void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		
		_initialized = true;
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
		
		Kamcord.StartRecording();
	}

	public static void PauseRecording()
	{
		if (!Kamcord.IsRecording())
		{
			return;
		}
		
		Kamcord.Pause();
	}

	public static void ResumeRecording()
	{
		if (!Kamcord.IsPaused())
		{
			return;
		}
		
		Kamcord.Resume();
	}

	/// <summary>
	/// Ends the current recording; it stays available to ViewLastRecording.
	/// </summary>
	public static void StopRecording()
	{
		Kamcord.StopRecording();
	}

	/// <summary>
	/// Opens the player for the last finished recording.
	/// </summary>
	public static void ViewLastRecording()
	{
		if (!recordingSupported || Kamcord.IsRecording())
		{
			return;
		}
		
		Kamcord.ShowView();
	}
}
