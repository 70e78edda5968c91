/*
 * Lists the three kinds of freebie, with default values 0 to 2.
 */
using UnityEngine;



public enum FreebieType
{
    FACEBOOK,
    TWITTER,
    VIDEO
}
