/*
 * Three kinds of rotation; an unset RotationType is LINEAR.
 */
using UnityEngine;

public enum RotationType
{
    LINEAR,
    EASE,
    GRAVITY
}
