using UnityEngine;

/// <summary>
/// The bonus letters of the current tower: each collected letter shrinks away in the level and its
/// HUD slot (one per letter, by BonusLetter.index) shows. The count lives as long as the game scene,
/// so it starts at zero with each tower.
/// </summary>
public class UILetterBank : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UILetterBank instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	/// <summary>
	/// One slot per letter, BonusLetter.letterCount long.
	/// </summary>
	public AnimateShownHidden[] letters;
	public float collectDuration = 0.25f;

	public int collectedLetters { get; protected set; }

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected bool[] _collected;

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
		_collected = new bool[BonusLetter.letterCount];
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	/// <summary>
	/// A letter already in the bank is not counted twice.
	/// </summary>
	public void AddLetter(BonusLetter letter)
	{
		int index = letter.index;
		
		if(!_collected[index])
		{
			_collected[index] = true;
			collectedLetters++;
			letters[index].Show(null);
		}
		
		// The collected letter is left to the bank by BonusLetter, so it is hidden here; its scale
		// is put back for the next time the pool hands it out.
		Transform t = letter.transform;
		Vector3 scale = t.localScale;
		GoKitLite.instance.scaleTo(t, collectDuration, Vector3.zero, 0f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler((tran) =>
		{
			letter.SetActive(false);
			tran.localScale = scale;
		});
	}
}
