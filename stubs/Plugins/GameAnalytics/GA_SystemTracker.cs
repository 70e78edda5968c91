// Stand-in for the GameAnalytics Unity SDK's GA_SystemTracker (the component of the prefab GameAnalytics/GA_SystemTracker).
using UnityEngine;

/// <summary>
/// The SDK's scene object. It only stays across scene loads; it gathers and sends nothing.
/// </summary>
public class GA_SystemTracker : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
