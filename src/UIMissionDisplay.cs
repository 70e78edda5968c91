using UnityEngine;

/// <summary>
/// Shows the tower's current challenge during the run: its instructions and, for the counted
/// challenges, how far it has got. Towers without a current challenge show nothing.
/// </summary>
public class UIMissionDisplay : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIMissionDisplay instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden display;
	public tk2dTextMesh instructionsText;
	public tk2dTextMesh completionText;
	public float collectDuration = 0.5f;

	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected Challenge _challenge;
	protected string _completion;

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

	void Update()
	{
		if(_challenge != null && display.shown)
			SetCompletion();
	}

	/// <summary>
	/// The callback runs at once when the tower has no current challenge.
	/// </summary>
	public void Show(System.Action callback = null)
	{
		_challenge = GameState.currentTower.currentChallenge;
		
		if(_challenge == null)
		{
			if(callback != null) callback();
			return;
		}
		
		instructionsText.text = _challenge.instructions;
		instructionsText.Commit();
		_completion = null;
		SetCompletion();
		
		display.Show(callback);
	}

	public void Hide(System.Action callback)
	{
		if(!display.shown)
		{
			if(callback != null) callback();
			return;
		}
		
		display.Hide(callback);
	}

	/// <summary>
	/// Marks the McGuffin collected, which completes a McGuffin challenge. The statue, already
	/// out of the level's animation and collision, shrinks away; its scale is put back for the
	/// next time the pool hands it out.
	/// </summary>
	public void CollectMcGuffin(Transform t)
	{
		GameState.collectedMcGuffin = true;
		
		Vector3 scale = t.localScale;
		GoKitLite.instance.scaleTo(t, collectDuration, Vector3.zero, 0f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler((tran) =>
		{
			tran.gameObject.SetActive(false);
			tran.localScale = scale;
		});
	}

	/// <summary>
	/// Only the counted challenges have a completion text; the text is committed only when it
	/// changes.
	/// </summary>
	protected void SetCompletion()
	{
		string completion = _challenge.showCompletion ? _challenge.completion : string.Empty;
		if(completion == _completion) return;
		
		_completion = completion;
		completionText.text = completion;
		completionText.Commit();
	}
}
