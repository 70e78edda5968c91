using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sound effects by name. The clips are loaded once from Resources (clipPath + name) and
/// played on a pool of AudioSources kept on one object across scene loads. PlaySound returns a
/// handle that StopSound takes; -1 is no sound.
/// </summary>
public class SFXManager
{
	public const string clipPath = "Sounds/";
	
	/// <summary>
	/// Most sounds playing at once.
	/// </summary>
	public const int maxSources = 16;
	
	protected static GameObject _gameObject;
	protected static List<AudioSource> _sources = new List<AudioSource>();
	
	/// <summary>
	/// Per source: the handle of the sound it plays (-1 when free), its name and its start tween.
	/// </summary>
	protected static List<int> _handles = new List<int>();
	protected static List<string> _names = new List<string>();
	protected static List<int> _tweens = new List<int>();
	protected static Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
	protected static int _lastHandle = -1;
	
	/// <summary>
	/// Plays the named sound after delay seconds, looping if loop, fading in over fade seconds.
	/// With unique, a copy of the sound still playing is restarted instead of adding another.
	/// </summary>
	public static int PlaySound(string name, bool loop = false, float fade = 0f, float delay = 0f, bool unique = false)
	{
		return Play(name, loop, fade, delay, 1f, unique);
	}
	
	/// <summary>
	/// Plays the named sound at the given pitch (1 is unchanged) after delay seconds.
	/// </summary>
	public static int PlaySoundPitched(string name, bool loop, float delay, float pitch)
	{
		return Play(name, loop, 0f, delay, pitch, false);
	}
	
	/// <summary>
	/// Stops the sound if the handle still plays; a finished or unknown handle does nothing.
	/// </summary>
	public static void StopSound(int id)
	{
		if (id < 0)
		{
			return;
		}
		
		Prepare();
		int index = _handles.IndexOf(id);
		if (index < 0)
		{
			return;
		}
		Free(index);
	}
	
	protected static int Play(string name, bool loop, float fade, float delay, float pitch, bool unique)
	{
		Prepare();
		int index = unique ? _names.IndexOf(name) : -1;
		if (index >= 0 && !Busy(index))
		{
			index = -1;
		}
		if (index >= 0)
		{
			Free(index);
		}
		else
		{
			index = FreeSource();
		}
		
		AudioSource source = _sources[index];
		source.clip = LoadClip(name);
		source.loop = loop;
		source.pitch = pitch;
		source.volume = fade > 0f ? 0f : 1f;
		
		int handle = ++_lastHandle;
		_handles[index] = handle;
		_names[index] = name;
		if (delay <= 0f && fade <= 0f)
		{
			source.Play();
			return handle;
		}
		
		// The tween starts the source after the delay, then raises the volume over the fade.
		bool started = false;
		_tweens[index] = GoKitLite.init().customAction(source.transform, fade, delegate(Transform t, float value)
		{
			if (!started)
			{
				started = true;
				source.Play();
			}
			source.volume = value;
		}, delay).setCompletionHandler(delegate(Transform t)
		{
			if (_handles[index] == handle)
			{
				_tweens[index] = -1;
			}
		}).getId();
		return handle;
	}
	
	protected static AudioClip LoadClip(string name)
	{
		AudioClip clip;
		if (!_clips.TryGetValue(name, out clip))
		{
			clip = Resources.Load(clipPath + name, typeof(AudioClip)) as AudioClip;
			_clips[name] = clip;
		}
		return clip;
	}
	
	/// <summary>
	/// A source is busy while it plays or waits for its delay.
	/// </summary>
	protected static bool Busy(int index)
	{
		return _handles[index] >= 0 && (_sources[index].isPlaying || _tweens[index] >= 0);
	}
	
	/// <summary>
	/// Creates the kept object at the first use, and again (with an empty pool) if it was destroyed.
	/// </summary>
	protected static void Prepare()
	{
		if (_gameObject != null)
		{
			return;
		}
		
		_gameObject = new GameObject("_SFXManager");
		Object.DontDestroyOnLoad(_gameObject);
		_sources.Clear();
		_handles.Clear();
		_names.Clear();
		_tweens.Clear();
	}
	
	protected static int FreeSource()
	{
		// A free source, or else, at the limit, the oldest one-shot sound gives up its source.
		int oldest = -1;
		for (int i = 0; i < _sources.Count; i++)
		{
			if (!Busy(i))
			{
				Free(i);
				return i;
			}
			if (!_sources[i].loop && (oldest < 0 || _handles[i] < _handles[oldest]))
			{
				oldest = i;
			}
		}
		if (_sources.Count >= maxSources && oldest >= 0)
		{
			Free(oldest);
			return oldest;
		}
		
		_sources.Add(_gameObject.AddComponent<AudioSource>());
		_handles.Add(-1);
		_names.Add(null);
		_tweens.Add(-1);
		return _sources.Count - 1;
	}
	
	protected static void Free(int index)
	{
		if (_tweens[index] >= 0 && GoKitLite.instance != null)
		{
			GoKitLite.instance.stopTween(_tweens[index], false);
		}
		_tweens[index] = -1;
		// Paused at time 0 is stopped: the next Play starts from the beginning.
		_sources[index].Pause();
		_sources[index].time = 0f;
		_handles[index] = -1;
		_names[index] = null;
	}
}
