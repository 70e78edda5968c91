/*
 * Shows a tower's number on a text mesh and switches between two background objects by completion
 * state.
 */
using UnityEngine;

public class UIMapLevelLabel : MonoBehaviour {

	public tk2dTextMesh text;
	public GameObject incompleteBg;
	public GameObject completeBg;
	
	public void SetText(string t)
	{
		text.text = t;
		text.Commit();
	}
	
	public void SetActiveBackground(bool complete)
	{
		incompleteBg.SetActive(!complete);
		completeBg.SetActive(complete);
	}
}
