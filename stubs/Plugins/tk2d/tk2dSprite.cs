// Stand-in for 2D Toolkit's tk2dSprite (a plain data holder).

/// <summary>
/// A sprite; all it holds is on tk2dBaseSprite.
/// </summary>
public class tk2dSprite : tk2dBaseSprite
{
}
