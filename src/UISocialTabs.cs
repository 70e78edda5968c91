using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the friends on a tapped map level, one tab each with the friend's picture and name; tabs
/// beyond the number of friends are hidden. A close button sends "Hide".
/// </summary>
public class UISocialTabs : MonoBehaviour
{
	public AnimateShownHidden panel;
	
	public GameObject[] tabs;
	
	public tk2dTextMesh[] names;
	
	public MeshRenderer[] pictures;
	
	protected Material[] _pictureMaterials;
	
	void Awake()
	{
		// Each tab gets its own material copy, so each shows its own friend's picture.
		_pictureMaterials = new Material[pictures.Length];
		for(int i = 0; i < pictures.Length; i++)
		{
			_pictureMaterials[i] = pictures[i].material;
		}
	}
	
	/// <summary>
	/// Friends beyond the number of tabs are left out. A picture still loading shows as empty.
	/// </summary>
	public void Show(List<UIMapMarker> markers)
	{
		for(int i = 0; i < tabs.Length; i++)
		{
			bool used = i < markers.Count;
			tabs[i].SetActive(used);
			if(!used) continue;
			
			SocialUser user = markers[i].user;
			names[i].text = user.name;
			names[i].Commit();
			_pictureMaterials[i].mainTexture = user.image;
		}
		
		panel.Show();
	}
	
	public void Hide()
	{
		panel.Hide();
	}
}
