// Stand-in for prime31's GoKitLite tween library (tweens run on the engine's frame loop).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens a Transform's position, rotation or scale, or drives an action with an eased 0..1 value.
/// Tweens advance in Update, wait out their delay, run their completion handler once at the end,
/// and are dropped without it when their Transform is destroyed.
/// </summary>
public class GoKitLite : MonoBehaviour
{
	public static GoKitLite instance { get; private set; }

	protected List<Tween> _tweens = new List<Tween>();
	protected int _lastId = 0;
	protected float _lastRealTime;

	/// <summary>
	/// Creates the GoKitLite object (kept across scene loads) unless it exists.
	/// </summary>
	public static GoKitLite init()
	{
		if (!instance)
		{
			GameObject go = new GameObject("GoKitLite");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GoKitLite>();
		}
		return instance;
	}

	void Awake()
	{
		_lastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float realDelta = Time.realtimeSinceStartup - _lastRealTime;
		_lastRealTime = Time.realtimeSinceStartup;

		// A copy, as completion handlers start and stop tweens.
		Tween[] running = _tweens.ToArray();
		for (int i = 0; i < running.Length; i++)
		{
			Tween tween = running[i];
			if (tween._done)
			{
				continue;
			}
			if (!tween._transform)
			{
				tween._done = true;
				_tweens.Remove(tween);
				continue;
			}
			if (tween.Tick(tween._ignoresTimeScale ? realDelta : Time.deltaTime))
			{
				tween._done = true;
				_tweens.Remove(tween);
				if (tween._completionHandler != null)
				{
					tween._completionHandler(tween._transform);
				}
			}
		}
	}

	#region Starting tweens

	public Tween positionTo(Transform trans, float duration, Vector3 targetPosition, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelative = false, bool ignoresTimeScale = false)
	{
		return Add(new Tween(TweenKind.Position, trans, duration, targetPosition, delay, easeFunction, isRelative, ignoresTimeScale));
	}

	public Tween localPositionTo(Transform trans, float duration, Vector3 targetPosition, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelative = false, bool ignoresTimeScale = false)
	{
		return Add(new Tween(TweenKind.LocalPosition, trans, duration, targetPosition, delay, easeFunction, isRelative, ignoresTimeScale));
	}

	/// <summary>
	/// Tweens the euler angles, so a relative target of 720 degrees turns twice.
	/// </summary>
	public Tween rotationTo(Transform trans, float duration, Vector3 targetEulers, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelative = false, bool ignoresTimeScale = false)
	{
		return Add(new Tween(TweenKind.Rotation, trans, duration, targetEulers, delay, easeFunction, isRelative, ignoresTimeScale));
	}

	public Tween localRotationTo(Transform trans, float duration, Vector3 targetEulers, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelative = false, bool ignoresTimeScale = false)
	{
		return Add(new Tween(TweenKind.LocalRotation, trans, duration, targetEulers, delay, easeFunction, isRelative, ignoresTimeScale));
	}

	public Tween scaleTo(Transform trans, float duration, Vector3 targetScale, float delay = 0, Func<float, float, float> easeFunction = null, bool isRelative = false, bool ignoresTimeScale = false)
	{
		return Add(new Tween(TweenKind.Scale, trans, duration, targetScale, delay, easeFunction, isRelative, ignoresTimeScale));
	}

	/// <summary>
	/// Calls action every frame with the eased 0..1 value, ending with the value for 1.
	/// </summary>
	public Tween customAction(Transform trans, float duration, Action<Transform, float> action, float delay = 0, Func<float, float, float> easeFunction = null, bool ignoresTimeScale = false)
	{
		Tween tween = new Tween(TweenKind.Action, trans, duration, Vector3.zero, delay, easeFunction, false, ignoresTimeScale);
		tween._action = action;
		return Add(tween);
	}

	protected Tween Add(Tween tween)
	{
		tween._id = ++_lastId;
		_tweens.Add(tween);
		return tween;
	}

	#endregion

	#region Stopping tweens

	/// <summary>
	/// Stops the tween with that id, first setting its end value when bringToCompletion is true.
	/// The completion handler is not run. Returns false if no such tween runs.
	/// </summary>
	public bool stopTween(int id, bool bringToCompletion = true)
	{
		for (int i = 0; i < _tweens.Count; i++)
		{
			Tween tween = _tweens[i];
			if (tween._id != id)
			{
				continue;
			}
			tween._done = true;
			_tweens.RemoveAt(i);
			if (bringToCompletion && tween._transform)
			{
				tween.Complete();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops every tween, as stopTween does.
	/// </summary>
	public void stopAllTweens(bool bringToCompletion)
	{
		Tween[] running = _tweens.ToArray();
		_tweens.Clear();
		for (int i = 0; i < running.Length; i++)
		{
			running[i]._done = true;
			if (bringToCompletion && running[i]._transform)
			{
				running[i].Complete();
			}
		}
	}

	#endregion

	internal enum TweenKind
	{
		Position,
		LocalPosition,
		Rotation,
		LocalRotation,
		Scale,
		Action
	}

	/// <summary>
	/// One running tween.
	/// </summary>
	public class Tween
	{
		internal int _id;
		internal bool _done;
		internal Transform _transform;
		internal bool _ignoresTimeScale;
		internal Action<Transform> _completionHandler;
		internal Action<Transform, float> _action;

		private TweenKind _kind;
		private float _duration;
		private float _delay;
		private float _elapsed;
		private Func<float, float, float> _easeFunction;
		private bool _isRelative;
		private bool _started;
		private Vector3 _start;
		private Vector3 _target;

		internal Tween(TweenKind kind, Transform trans, float duration, Vector3 target, float delay, Func<float, float, float> easeFunction, bool isRelative, bool ignoresTimeScale)
		{
			_kind = kind;
			_transform = trans;
			_duration = duration;
			_target = target;
			_delay = delay;
			_easeFunction = easeFunction;
			_isRelative = isRelative;
			_ignoresTimeScale = ignoresTimeScale;
		}

		public Tween setCompletionHandler(Action<Transform> completionHandler)
		{
			_completionHandler = completionHandler;
			return this;
		}

		public int getId()
		{
			return _id;
		}

		/// <summary>
		/// Advances by deltaTime; true when the tween has reached its end.
		/// </summary>
		internal bool Tick(float deltaTime)
		{
			_elapsed += deltaTime;
			if (_elapsed < _delay)
			{
				return false;
			}
			float t = _duration > 0 ? (_elapsed - _delay) / _duration : 1;
			if (t >= 1)
			{
				Complete();
				return true;
			}
			Begin();
			Apply(_easeFunction != null ? _easeFunction(t, 1) : t);
			return false;
		}

		/// <summary>
		/// Sets the end value.
		/// </summary>
		internal void Complete()
		{
			Begin();
			Apply(1);
		}

		/// <summary>
		/// Reads the start value when the delay is over.
		/// </summary>
		private void Begin()
		{
			if (_started)
			{
				return;
			}
			_started = true;
			_start = Read();
			if (_isRelative)
			{
				_target = _start + _target;
			}
		}

		private Vector3 Read()
		{
			switch (_kind)
			{
				case TweenKind.Position:
					return _transform.position;
				case TweenKind.LocalPosition:
					return _transform.localPosition;
				case TweenKind.Rotation:
					return _transform.eulerAngles;
				case TweenKind.LocalRotation:
					return _transform.localEulerAngles;
				case TweenKind.Scale:
					return _transform.localScale;
			}
			return Vector3.zero;
		}

		/// <summary>
		/// Sets the value eased to v, which may leave 0..1 (Back overshoots).
		/// </summary>
		private void Apply(float v)
		{
			Vector3 value = v == 1 ? _target : _start + (_target - _start) * v;
			switch (_kind)
			{
				case TweenKind.Position:
					_transform.position = value;
					break;
				case TweenKind.LocalPosition:
					_transform.localPosition = value;
					break;
				case TweenKind.Rotation:
					_transform.eulerAngles = value;
					break;
				case TweenKind.LocalRotation:
					_transform.localEulerAngles = value;
					break;
				case TweenKind.Scale:
					_transform.localScale = value;
					break;
				case TweenKind.Action:
					if (_action != null)
					{
						_action(_transform, v);
					}
					break;
			}
		}
	}
}
