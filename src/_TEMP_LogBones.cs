/*
 * Logs the bone count of a skinned mesh, then the GameObject name of each bone.
 */
using UnityEngine;

public class _TEMP_LogBones : MonoBehaviour {
	
	public SkinnedMeshRenderer skinnedRenderer;
	
	private void Awake(){
		Debug.Log(skinnedRenderer.bones.Length);
		foreach(Transform t in skinnedRenderer.bones){
			Debug.Log(t.gameObject.name);
		}
	}
}
