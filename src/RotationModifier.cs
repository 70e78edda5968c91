/*
 * Six rotation modifiers; NONE is value 0 and the default.
 */
using UnityEngine;

public enum RotationModifier
{
    NONE,
    STEP,
    STEPHALF,
    STEPBOUNCE,
    STEPBOUNCEHALF,
    BOUNCE
}
