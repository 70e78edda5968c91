using UnityEngine;

/// <summary>
/// The coins of the current run. A coin is banked at once (collectedCoins, which coin challenges
/// read, and the player's balance through ProgressKeeper.AddCoins); a copy of it then flies to the
/// target (the penguin) and the counter goes up when it arrives.
/// </summary>
public class UICoinBank : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UICoinBank instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden display;
	public tk2dTextMesh countText;
	/// <summary>
	/// Pooled coin that flies from a collected coin to the target.
	/// </summary>
	public RecycleableObject flyingCoin;
	public float flyDuration = 0.3f;

	public int collectedCoins { get; protected set; }

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected Transform _target;
	protected int _displayedCoins;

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
		
		if(flyingCoin != null)
			flyingCoin.CreateRecycler(true);
	}

	void OnDestroy()
	{
		if(instance != this) return;
		
		instance = null;
	}

	/// <summary>
	/// Starts a new run: the count goes back to zero and the counter is shown.
	/// </summary>
	public void Restart()
	{
		collectedCoins = 0;
		_displayedCoins = 0;
		SetText();
		
		if(!display.shown)
			display.Show(null);
	}

	public void Target(Transform t)
	{
		_target = t;
	}

	/// <summary>
	/// The coin may be freed right after this call (DropCoin does), so only its position is used.
	/// Without a target or a flying coin the counter goes up at once.
	/// </summary>
	public void AddCoin(Transform coin, int amount)
	{
		collectedCoins += amount;
		ProgressKeeper.AddCoins(amount);
		
		if(flyingCoin == null || _target == null)
		{
			Count(amount);
			return;
		}
		
		Vector3 start = coin.position;
		RecycleableObject c = flyingCoin.GetNext(start);
		
		GoKitLite.instance.customAction(c.transform, flyDuration, (t, p) =>
		{
			// The target moves, so the end point is read every frame.
			if(_target != null)
				t.position = Vector3.Lerp(start, _target.position, p);
		}, 0f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler((t) =>
		{
			c.Free();
			Count(amount);
		});
	}

	protected void Count(int amount)
	{
		_displayedCoins += amount;
		SetText();
	}

	protected void SetText()
	{
		countText.text = _displayedCoins.ToString();
		countText.Commit();
	}
}
