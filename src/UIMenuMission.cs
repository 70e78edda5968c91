/*
 * One mission row in a tower menu that shows challenge number index, and its star animates
 * together with the row.
 */
using UnityEngine;

public class UIMenuMission : AnimateShownHidden
{
	public int index;
	public GameObject completedStar;
	public GameObject uncompletedStar;
	public tk2dSprite starBackground;
	public tk2dTextMesh numberText;
	public tk2dTextMesh descriptionText;
	public AnimateShownHidden star;
	
	public override void Show(System.Action callback)
	{
		base.Show(callback);
		star.Show(null);
	}
	
	public override void Hide(System.Action callback)
	{
		base.Hide(callback);
		star.Hide(null);
	}
	
	public void SetTower(TowerData data)
	{
		if (data.isChallenge) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		
		// With completedChallenges of 1 and challenges unlocked, row 0 is completed, row 1 is
		// unlocked but not completed, and row 2 is locked; any index other than 0 or 1 shows
		// challenge2.
		bool unlocked = data.completedChallenges >= index && data.challengesUnlocked;
		bool completed = data.completedChallenges > index && unlocked;
		Challenge challenge;
		switch (index) {
		case 0:
			challenge = data.challenge0;
			break;
		case 1:
			challenge = data.challenge1;
			break;
		default:
			challenge = data.challenge2;
			break;
		}
		
		completedStar.SetActive(completed);
		uncompletedStar.SetActive(!completed);
		
		// Completed rows use black text and others white; locked rows drop to a quarter alpha.
		Color color = completed ? Color.black : Color.white;
		color.a = unlocked ? 1.0f : 0.25f;
		
		numberText.color = color;
		numberText.Commit();
		
		descriptionText.color = color;
		descriptionText.text = challenge.instructions;
		descriptionText.Commit();
		
		starBackground.color = new Color(1, 1, 1, color.a);
	}
}
