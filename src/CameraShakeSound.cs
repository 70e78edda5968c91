/// <summary>
/// The sound a camera shake or a switching object plays (CameraShakePoint, SwitchableObject). It
/// is written to the level data as one byte, so the values must keep their order.
/// </summary>
public enum CameraShakeSound : byte
{
	NONE,
	IMPACT,
	RUMBLE,
	TRAP
}
