using UnityEngine;

/// <summary>
/// Records a carried artifact piece on the current tower when it is banked, shrinks it away in the
/// level and shows the tower's piece count, e.g. "3/8".
/// </summary>
public class UIArtifactBank : MonoBehaviour
{
	//---------------------------------------
	// Static Properties
	//---------------------------------------

	public static UIArtifactBank instance { get; protected set; }

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHiddenText display;
	public float collectDuration = 0.25f;
	public float displayTime = 2f;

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

	public void BankPiece(ArtifactPiece piece)
	{
		TowerData tower = GameState.currentTower;
		tower.CollectArtifactPiece(piece.id);
		piece.Bank();
		
		// The count shows for a moment and goes away again.
		display.Show(tower.collectedArtifactPieces + "/" + TowerCompletionData.artifactPieceCount, () =>
		{
			display.HideDelayed(null, displayTime);
		});
		
		// A grabbed piece stays out of its pool, so it is hidden here.
		Transform t = piece.transform;
		Vector3 scale = t.localScale;
		GoKitLite.instance.scaleTo(t, collectDuration, Vector3.zero, 0f, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler((tran) =>
		{
			piece.SetActive(false);
			tran.localScale = scale;
		});
	}
}
