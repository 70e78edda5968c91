/*
 * Shows a row of challenge stars for one tower and animates a single star turning complete.
 * SetLevel hides the whole row until the tower's artifact has been seen, then turns on as many
 * complete stars as completed challenges, with incomplete stars filling the rest.
 * AnimateCompleteStar bursts particles, grows the incomplete star, swaps it for the complete one
 * and shrinks that back, then runs the callback.
 */
using UnityEngine;
using System;

public class UILevelStars : MonoBehaviour
{
	
	public GameObject[] completeStars;
	public GameObject[] incompleteStars;
	
	public ParticleSystem starParticles;
	
	public void SetLevel (TowerData data)
	{
		if(!data.seenArtifactCompleted)
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);
		
		// With 2 completed challenges and three slots, stars 0 and 1 show complete and star 2
		// shows incomplete.
		int count = data.seenCompletedChallenges;
		
		for(int i = 0; i < completeStars.Length; i ++)
		{
			completeStars[i].SetActive(i < count);
		}
		
		for(int i = 0; i < incompleteStars.Length; i ++)
		{
			incompleteStars[i].SetActive(i >= count);
		}
	}
	
	public void AnimateCompleteStar (int star, Action callback)
	{
		Vector3 emphasisScale = new Vector3(1.15f, 1.15f, 1.15f);
		ParticleSystem split = GameObject.Instantiate(starParticles, incompleteStars[star].transform.position, Quaternion.identity) as ParticleSystem;
		split.Play();
		
		GoKitLite.instance.scaleTo(incompleteStars[star].transform, 
			0.15f,
			emphasisScale,
			0,
			GoKitLiteEasing.Quadratic.EaseOut, 
			true, 
			false
			).setCompletionHandler(
				delegate(Transform t) {
					
					incompleteStars[star].SetActive(false);
					completeStars[star].SetActive(true);
					
					Vector3 originalScale = completeStars[star].transform.localScale; 
					// The complete star starts at the same enlarged scale the incomplete one
					// reached, so the swap has no visible jump before it shrinks back.
					completeStars[star].transform.localScale = Vector3.Scale(originalScale, emphasisScale);
					
					GoKitLite.instance.scaleTo(completeStars[star].transform, 
						0.15f,
						originalScale,
						0,
						GoKitLiteEasing.Quadratic.EaseIn, 
						false, 
						false
						).setCompletionHandler(
							delegate (Transform b) {
								
								if(callback != null)
								{
									callback();
								}
								
							}
						);
				}
			);
		
		
	}
}
