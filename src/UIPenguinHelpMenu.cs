using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Help from friends: the friends who play (ProgressKeeper.socialProgress) each lend a penguin,
/// named after them, and the run goes on with them through InGameUI.GetHelp. The menu's help
/// button sends AcceptHelp to this object.
/// </summary>
public class UIPenguinHelpMenu : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIPenguinHelpMenu instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden menu;

	//---------------------------------------
	// Functions
	//---------------------------------------

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	public void Show(System.Action callback)
	{
		menu.Show(callback);
	}

	public void Hide(System.Action callback)
	{
		menu.Hide(callback);
	}

	/// <summary>
	/// Does nothing until the friends are loaded and at least one plays.
	/// </summary>
	public void AcceptHelp()
	{
		SocialProgress social = ProgressKeeper.socialProgress;
		if(!social.friendsLoaded || social.friends.Count == 0) return;
		
		List<PenguinCustomizationBase> penguins = new List<PenguinCustomizationBase>(social.friends.Count);
		for(int i = 0; i < social.friends.Count; ++i)
		{
			PenguinCustomizationBase penguin = new PenguinCustomizationBase();
			string name = social.friends[i].name;
			if(!string.IsNullOrEmpty(name))
				penguin.name = name;
			penguins.Add(penguin);
		}
		
		Hide(() => InGameUI.GetHelp(penguins));
	}
}
