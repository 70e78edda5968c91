using UnityEngine;

public class IOSOnly : MonoBehaviour
{	
	/// <summary>
	/// Destroys its own object on every Awake, so the object never outlives scene load.
	/// </summary>
	void Awake()
	{
		Destroy(gameObject);
	}
}
