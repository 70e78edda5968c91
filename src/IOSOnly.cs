using UnityEngine;

public class IOSOnly : MonoBehaviour
{	
	/// <summary>
	/// Destroys its own object on Awake on every platform except iOS, so the object only exists on iOS.
	/// </summary>
	void Awake()
	{
#if !UNITY_IPHONE
		Destroy(gameObject);
#endif
	}
}
