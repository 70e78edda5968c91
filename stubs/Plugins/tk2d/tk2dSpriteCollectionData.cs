// Stand-in for 2D Toolkit's tk2dSpriteCollectionData (a plain data holder).
using UnityEngine;

/// <summary>
/// A sprite collection; named by src/tk2dRuntime/ISpriteCollectionForceBuild.cs, nothing of it is used.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
}
