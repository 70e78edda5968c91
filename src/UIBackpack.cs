using UnityEngine;

/// <summary>
/// What the run has gathered so far, shown on the continue screen: the coins collected and the
/// chests banked.
/// </summary>
public class UIBackpack : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIBackpack instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden contents;
	public tk2dTextMesh coinText;
	public tk2dTextMesh chestText;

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

	/// <summary>
	/// Without animation the contents snap in and the callback runs at once.
	/// </summary>
	public void ShowContents(System.Action callback, bool animate)
	{
		coinText.text = UICoinBank.instance.collectedCoins.ToString();
		coinText.Commit();
		chestText.text = UIChestBank.instance.chests.Count.ToString();
		chestText.Commit();
		
		if(animate)
		{
			contents.Show(callback);
			return;
		}
		
		contents.SnapShow();
		if(callback != null) callback();
	}

	public void HideContents(System.Action callback, bool animate)
	{
		if(animate)
		{
			contents.Hide(callback);
			return;
		}
		
		contents.SnapHide();
		if(callback != null) callback();
	}
}
