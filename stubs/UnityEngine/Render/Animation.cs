// Stand-in for Unity 4.x's Animation, AnimationState, AnimationClip, PlayMode and QueueMode (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0
	}

	/// <summary>
	/// A clip known by name and length (1 second unless set); it moves nothing.
	/// </summary>
	public class AnimationClip : Object
	{
		private float _length = 1f;

		public float length
		{
			get { return _length; }
			set { _length = value; }
		}
	}

	/// <summary>
	/// A named clip's playback settings. Time does not advance by itself.
	/// </summary>
	public class AnimationState
	{
		private AnimationClip _clip;
		private bool _enabled;
		private float _time;
		private float _speed = 1f;
		private float _weight;
		private int _layer;

		internal AnimationState(AnimationClip clip)
		{
			_clip = clip;
		}

		public AnimationClip clip
		{
			get { return _clip; }
		}

		/// <summary>True while the state plays.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public float length
		{
			get { return _clip.length; }
		}

		public float time
		{
			get { return _time; }
			set { _time = value; }
		}

		public float normalizedTime
		{
			get { return _time / _clip.length; }
			set { _time = value * _clip.length; }
		}

		public float speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		public float weight
		{
			get { return _weight; }
			set { _weight = value; }
		}

		public int layer
		{
			get { return _layer; }
			set { _layer = value; }
		}

		/// <summary>Nothing is animated, so there is no pose to mix.</summary>
		public void AddMixingTransform(Transform mix)
		{
		}
	}

	/// <summary>
	/// Legacy animation player holding named states, made on first use of a name. A played state
	/// is playing until stopped; fades and queues start at once.
	/// </summary>
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> _states;

		public AnimationState this[string name]
		{
			get
			{
				if (_states == null) _states = new Dictionary<string, AnimationState>();
				AnimationState state;
				if (!_states.TryGetValue(name, out state))
				{
					AnimationClip clip = new AnimationClip();
					clip.name = name;
					state = new AnimationState(clip);
					_states[name] = state;
				}
				return state;
			}
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>Stops the others (on the same layer, or all), then plays the named state.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			foreach (AnimationState other in _states.Values)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) StopState(other);
			}
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
			return this[animation];
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
			return this[animation];
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return _states != null && _states.TryGetValue(name, out state) && state.enabled;
		}

		/// <summary>Stops and rewinds every state.</summary>
		public void Stop()
		{
			if (_states == null) return;
			foreach (AnimationState state in _states.Values) StopState(state);
		}

		public void Stop(string name)
		{
			StopState(this[name]);
		}

		private static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
		}
	}
}
