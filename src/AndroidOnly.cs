using UnityEngine;

public class AndroidOnly : MonoBehaviour 
{
	void Start() 
    {
#if !UNITY_ANDROID
        gameObject.SetActive(false);
#endif
    }
}
