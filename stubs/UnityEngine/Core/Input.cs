// Stand-in for Unity 4.x's Input, KeyCode, Touch and TouchPhase (UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only six key codes exist in this stub, while Unity's KeyCode has many more; the ones shown
	/// have the same numbers as in Unity.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		LeftControl = 306
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>One finger on the screen, as the host sets it (EngineHost.SetTouches).</summary>
	public struct Touch
	{
		int _fingerId;
		Vector2 _position;
		Vector2 _deltaPosition;
		float _deltaTime;
		int _tapCount;
		TouchPhase _phase;

		public int fingerId
		{
			get { return _fingerId; }
			set { _fingerId = value; }
		}

		public Vector2 position
		{
			get { return _position; }
			set { _position = value; }
		}

		public Vector2 deltaPosition
		{
			get { return _deltaPosition; }
			set { _deltaPosition = value; }
		}

		public float deltaTime
		{
			get { return _deltaTime; }
			set { _deltaTime = value; }
		}

		public int tapCount
		{
			get { return _tapCount; }
			set { _tapCount = value; }
		}

		public TouchPhase phase
		{
			get { return _phase; }
			set { _phase = value; }
		}
	}

	/// <summary>
	/// Keys, mouse (button 0) and touches as the host sets them. Down/Up hold for the one frame in which
	/// the state changed.
	/// </summary>
	public static class Input
	{
		internal static HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static HashSet<KeyCode> _previous = new HashSet<KeyCode>();
		static HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static HashSet<KeyCode> _up = new HashSet<KeyCode>();
		internal static Vector3 _mousePosition;
		internal static bool _mouseHeld;
		static bool _mousePrevious;
		static bool _mouseDown;
		static bool _mouseUp;
		internal static Touch[] _touches = new Touch[0];

		public static bool GetKey(KeyCode key)
		{
			return _held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return _up.Contains(key);
		}

		public static Vector3 mousePosition
		{
			get { return _mousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 can ever read as pressed in this stub; Unity also reports the right
			// (1) and middle (2) buttons.
			return button == 0 && _mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && _mouseUp;
		}

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}

		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		internal static void BeginFrame()
		{
			_down = new HashSet<KeyCode>(_held);
			_down.ExceptWith(_previous);
			_up = new HashSet<KeyCode>(_previous);
			_up.ExceptWith(_held);
			_previous = new HashSet<KeyCode>(_held);
			_mouseDown = _mouseHeld && !_mousePrevious;
			_mouseUp = !_mouseHeld && _mousePrevious;
			_mousePrevious = _mouseHeld;
		}

		internal static void Reset()
		{
			_held.Clear();
			_previous.Clear();
			_down.Clear();
			_up.Clear();
			_mousePosition = Vector3.zero;
			_mouseHeld = false;
			_mousePrevious = false;
			_mouseDown = false;
			_mouseUp = false;
			_touches = new Touch[0];
		}
	}
}
