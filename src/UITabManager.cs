using UnityEngine;
using System;

/// <summary>
/// A row of tabs of which one is selected at a time. Tabs are numbered by their place in tabs;
/// onTabSelected reports the index each time the selection changes.
/// </summary>
public class UITabManager : MonoBehaviour
{
	public UITab[] tabs;
	
	public event Action<int> onTabSelected;
	
	public int selectedIndex { get; protected set; }
	
	/// <summary>
	/// Tabs are set up in Start, once their own Awake has run; the first one starts selected.
	/// </summary>
	void Start()
	{
		for(int i = 0; i < tabs.Length; i++)
		{
			tabs[i].Init(this, i);
		}
	}
	
	/// <summary>
	/// Selecting the tab that is already selected does nothing.
	/// </summary>
	public void SelectTab(int index)
	{
		if(index == selectedIndex) return;
		
		tabs[selectedIndex].Deselect();
		selectedIndex = index;
		tabs[selectedIndex].Select();
		
		if(onTabSelected != null) onTabSelected(selectedIndex);
	}
}
