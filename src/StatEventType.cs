/// <summary>
/// Four stat event kinds; GATE is 0 and so the default.
/// </summary>
public enum StatEventType
{
	GATE,
	FINISH_LEVEL,
	FAIL_LEVEL,
	CLOTHING_PACKAGE
}
