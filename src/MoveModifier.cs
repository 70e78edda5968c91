/*
 * Eight move modifiers; NONE is value 0 and the default.
 */
using UnityEngine;

public enum MoveModifier
{
    NONE,
    STEP,
    STEPHALF,
    STEPBOUNCE,
    STEPBOUNCEHALF,
    BOUNCEIN,
    BOUNCEOUT,
    BOUNCEINOUT
}
