// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame (plain data holders).
using System;

/// <summary>
/// A sprite animation: its frames and their rate.
/// </summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
	public float fps = 30;
	public tk2dSpriteAnimationFrame[] frames;
}

/// <summary>
/// One frame of a clip. Frames are only counted; there is no sprite to show.
/// </summary>
[Serializable]
public class tk2dSpriteAnimationFrame
{
}
