/*
 * Declares input phases, gesture kinds, press states and zoom spaces.
 */
using UnityEngine;

/// <summary>
/// NONE is last, so a default InputPhase is BEGAN.
/// </summary>
public enum InputPhase
{
	BEGAN,
	HELD,
	ENDED,
	SWIPELEFT,
	SWIPERIGHT,
	SWIPEUP,
	SWIPEDOWN,
	SWIPEHELD,
	NONE
}

public enum GestureType
{
	SWIPEUP,
    SWIPEDOWN,
    SWIPEDOWNHOLD
}

public enum InputState
{
	NONE,
	PRESSINGJUMP,
	PRESSINGDUCK
}

public enum ZoomSpace
{
    VIEWPORT,
    WORLD
}
