/*
 * Two-value list orientation; a default ListOrientation is VERTICAL.
 */
using UnityEngine;

public enum ListOrientation
{
    VERTICAL,
    HORIZONTAL
};
