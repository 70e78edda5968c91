/// <summary>
/// Names heatmap event kinds; NONE is first, so it is value 0.
/// </summary>
public enum HeatmapType
{
	NONE,
	DEATH,
	STEP,
	JUMP,
    DUCK,
	CANCEL,
	DROP,
	PICKUP,
	LOST
};
