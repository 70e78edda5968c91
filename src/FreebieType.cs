using UnityEngine;


using Facebook;
using MiniJSON;

/// <summary>
/// Sources for a free reward.
/// </summary>
public enum FreebieType
{
    FACEBOOK,
    TWITTER,
    VIDEO
}
