// Stand-in for Unity 4.x's AudioClip, AudioSource and AudioListener (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// A sound asset known by name; it holds no samples.
	/// </summary>
	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Keeps its clip and playing state; silent.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private float _volume = 1f;
		private float _pitch = 1f;
		private bool _loop;
		private float _time;
		private bool _isPlaying;

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = value; }
		}

		public float pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public float time
		{
			get { return _time; }
			set { _time = value; }
		}

		public bool isPlaying
		{
			get { return _isPlaying; }
		}

		public void Play()
		{
			_isPlaying = true;
		}

		public void Pause()
		{
			_isPlaying = false;
		}
	}

	/// <summary>
	/// The listener's global pause and volume, kept as values.
	/// </summary>
	public class AudioListener : Behaviour
	{
		private static bool _pause;
		private static float _volume = 1f;

		public static bool pause
		{
			get { return _pause; }
			set { _pause = value; }
		}

		public static float volume
		{
			get { return _volume; }
			set { _volume = value; }
		}
	}
}
