// Stand-in for Unity 4.x's Time (UnityEngine).

namespace UnityEngine
{
	/// <summary>
	/// Frame time. Every frame is a fixed 1/60 s: deltaTime and time move by that step times timeScale,
	/// realtimeSinceStartup by the step whatever timeScale is.
	/// </summary>
	public static class Time
	{
		internal const float _step = 1f / 60f;

		static float _deltaTime;
		static float _time;
		static float _realtime;
		static float _timeScale = 1f;

		public static float deltaTime
		{
			get { return _deltaTime; }
		}

		public static float time
		{
			get { return _time; }
		}

		public static float realtimeSinceStartup
		{
			get { return _realtime; }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		internal static void Advance()
		{
			_deltaTime = _step * _timeScale;
			_time += _deltaTime;
			_realtime += _step;
		}

		internal static void Reset()
		{
			_deltaTime = 0f;
			_time = 0f;
			_realtime = 0f;
			_timeScale = 1f;
		}
	}
}
