/*
 * Runs a review prompt that offers a clothing item. The first window asks whether the player likes
 * the app: yes leads to a review window, and no leads to an email feedback window. Each final
 * choice hides its window and the background, and accepting opens the app review or a feedback
 * email.
 */
using UnityEngine;

public class UIReviewBribe : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public AnimateShownHidden bribeWindow;
	public AnimateShownHidden feedbackWindow;
	public AnimateShownHidden reviewWindow;
	
	public UIClothingImage clothingImage;
	
	public AnimateShownHiddenColor background;

	//---------------------------------------
	// Functions
	//---------------------------------------

	public void Show(ClothingData data)
	{
		clothingImage.SetClothing(data);
		
		bribeWindow.Show();
		background.Show();
	}

	public void OnLikeAppClicked()
	{
		bribeWindow.Hide();
		reviewWindow.Show();
	}

	public void OnDislikeAppClicked()
	{
		bribeWindow.Hide();
		feedbackWindow.Show();
	}
	
	public void OnGiveEmailFeedbackClicked()
	{
		feedbackWindow.Hide();
		background.Hide();
		
		ProgressKeeper.OpenFeedbackEmail();
	}
	
	public void OnGiveAppReviewClicked()
	{
		reviewWindow.Hide();
		background.Hide();
		
		ProgressKeeper.ReviewApp();
	}
	
	public void OnRejectEmailFeedbackClicked()
	{
		feedbackWindow.Hide();
		background.Hide();
	}
	
	public void OnRejectGiveAppReviewClicked()
	{
		reviewWindow.Hide();
		background.Hide();
	}
}
