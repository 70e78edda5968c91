// Stand-in for the Kamcord SDK's Kamcord class (gameplay video recording, a device capability; plain).
using UnityEngine;

/// <summary>
/// Records the game's screen. This device supports recording, but nothing is captured: a recording
/// is its number and the real seconds it ran unpaused. A stopped recording is kept as the last one,
/// and ShowView logs the view it would open for it.
/// </summary>
public static class Kamcord
{
	static bool _recording;
	static bool _paused;
	static float _resumedAt;
	static float _seconds;
	static int _count;
	static string _last;

	public static bool IsEnabled()
	{
		return true;
	}

	/// <summary>
	/// True from StartRecording to StopRecording, paused or not.
	/// </summary>
	public static bool IsRecording()
	{
		return _recording;
	}

	public static bool IsPaused()
	{
		return _paused;
	}

	/// <summary>
	/// Starts a new recording; does nothing while one runs.
	/// </summary>
	public static void StartRecording()
	{
		if (_recording)
		{
			return;
		}
		_recording = true;
		_paused = false;
		_seconds = 0f;
		_resumedAt = Time.realtimeSinceStartup;
	}

	public static void Pause()
	{
		if (!_recording || _paused)
		{
			return;
		}
		_seconds += Time.realtimeSinceStartup - _resumedAt;
		_paused = true;
	}

	public static void Resume()
	{
		if (!_paused)
		{
			return;
		}
		_resumedAt = Time.realtimeSinceStartup;
		_paused = false;
	}

	/// <summary>
	/// Ends the recording and keeps it as the last one; does nothing when none runs.
	/// </summary>
	public static void StopRecording()
	{
		if (!_recording)
		{
			return;
		}
		Pause();
		_recording = false;
		_paused = false;
		_count++;
		_last = "recording " + _count + " (" + Mathf.RoundToInt(_seconds) + " s)";
	}

	/// <summary>
	/// Opens the view that plays and shares the last recording: logged.
	/// </summary>
	public static void ShowView()
	{
		if (_last == null)
		{
			Debug.Log("Kamcord: no recording to show");
			return;
		}
		Debug.Log("Kamcord: open the share view for " + _last);
	}
}
