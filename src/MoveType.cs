/*
 * Three kinds of move; an unset MoveType is LINEAR.
 */
using UnityEngine;

public enum MoveType
{
    LINEAR,
    EASE,
    GRAVITY
}
