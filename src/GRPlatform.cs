/*
 * Removes itself on Awake, and the whole object when RemoveObject returns true.
 */
using UnityEngine;

public class GRPlatform : MonoBehaviour
{
	private void Awake () 
	{
		if(RemoveObject())
		{
			Destroy(gameObject);
		}
		else
		{
			Destroy(this);
		}
	}
	
	public bool RemoveObject()
	{return false;}
}
