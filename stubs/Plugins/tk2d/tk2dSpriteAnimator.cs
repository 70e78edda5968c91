// Stand-in for 2D Toolkit's tk2dSpriteAnimator (a plain data holder).
using UnityEngine;

/// <summary>
/// Plays a sprite animation clip. It keeps which clip plays; nothing is drawn.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>
	/// The clip that PlayFromFrame plays.
	/// </summary>
	public tk2dSpriteAnimationClip defaultClip;

	protected tk2dSpriteAnimationClip _currentClip;

	/// <summary>
	/// The clip playing, or null before anything was played.
	/// </summary>
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return _currentClip; }
	}

	/// <summary>
	/// Plays the current clip (the default clip if none plays yet) from the given frame.
	/// </summary>
	public void PlayFromFrame(int frame)
	{
		if (_currentClip == null)
		{
			_currentClip = defaultClip;
		}
	}
}
