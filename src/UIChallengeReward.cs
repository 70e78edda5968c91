using UnityEngine;

/// <summary>
/// Shows the outfit that the selected challenge tower gives (its ChallengeReward) on a Mannequin,
/// with the reward's name.
/// </summary>
public class UIChallengeReward : MonoBehaviour
{
	public Mannequin mannequin;
	public AnimateShownHidden mannequinAnim;
	public AnimateShownHiddenText rewardName;

	public void Show()
	{
		ChallengeReward reward = GameState.currentTower.challengeReward;
		if(reward == null) return;
		
		// The outfit is put on at unit scale, then the animated scale is put back, as
		// UIDailyOutfit does.
		Transform t = mannequinAnim.transform;
		Vector3 scale = t.localScale;
		t.localScale = Vector3.one;
		mannequin.Outfit(reward);
		t.localScale = scale;
		
		mannequinAnim.Show(null);
		rewardName.Show(reward.displayName);
	}

	public void Hide()
	{
		if(mannequinAnim.shown)
			mannequinAnim.Hide(null);
		if(rewardName.shown)
			rewardName.Hide(null);
	}
}
