/// <summary>
/// A camera zoom key of a level: position is the x along the level where it applies and size the
/// orthographic size there (10 by default). It has only these two public fields, because
/// LoadedLevel fills it field by field without new. The level data stores it as float x, bool
/// "default size", and a float size only when that bool is false (see LoadedLevel.LoadFromData).
/// </summary>
public struct CameraPoint
{
	public float position;
	public float size;
}
