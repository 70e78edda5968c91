using UnityEngine;

/// <summary>
/// How the player makes the penguin jump and duck. Stored as its number in the prefs key
/// "controls", so the order must not change; SWIPE (0) is the default.
/// </summary>
public enum ControlScheme
{
	SWIPE,
	TAP,
	TAP_VERTICAL
}
