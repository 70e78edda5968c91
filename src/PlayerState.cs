/*
 * Player states; the default value 0 is WAITING, and DEAD is last.
 */
using UnityEngine;

public enum PlayerState
{
    WAITING,
    RUNNING,
    FALLING,
    DUCKING,
	DIVING,
	DEAD
};
