/*
 * Picks a treasure whose list position follows the current tower's bonus wheel index. Where that
 * index falls between minLevel and maxLevel sets a center point in the list, and a random offset
 * of up to range entries spreads the pick around it.
 */
using UnityEngine;

public class TreasureDistribution : ScriptableObject, IBonusItem {
	public Treasure[] treasures;
	public TreasureDistributionType distribution;
	public int minLevel;
	public int maxLevel;
	public int range;
	
	public Treasure GetTreasure() {
		int levelWheel = GameState.currentTower.bonusWheelIndex;
		
		// The local range is the level span, kept at least 1 so the division cannot be by zero;
		// the field is reached through this.range.
		float range = Mathf.Max(maxLevel - minLevel, 1);
		float position = levelWheel - minLevel;
		float percent = Mathf.Clamp(position / range, 0f, .99f);
		
		int bottomRange, topRange;
		if(distribution == TreasureDistributionType.LINEAR) {
			bottomRange = this.range;
			topRange = treasures.Length - this.range;
		}
		else {
			bottomRange = 0;
			topRange = treasures.Length;
		}
		
		// Bad treasure config, fall back to the middle of the list
		if(topRange < bottomRange) {
			topRange = treasures.Length / 2;
			bottomRange = topRange;
		}
		
		float goBackTo = Mathf.Lerp(bottomRange, topRange, percent);
		
		float randomizer;
		if(distribution == TreasureDistributionType.CURVE) {
			// Two draws of 0 to 6, summed and divided by 12, give a value from 0 to 1 that peaks
			// at 0.5, so CURVE favors small offsets.
			float randNorm = (Random.Range(0, 7) + Random.Range(0, 7)) / 12.0f;
			randomizer = Mathf.Lerp(-this.range, this.range, randNorm);
		}
		else {
			randomizer = Random.Range((float)-this.range, (float)this.range);
		}
		
		// E.g. minLevel 0, maxLevel 10, wheel index 5, 20 treasures, range 2 and LINEAR give
		// percent 0.5, center Lerp(2, 18, 0.5) = 10, and an index from 8 to 12.
		int treasureInd = Mathf.Clamp(Mathf.FloorToInt(goBackTo + randomizer), 0, treasures.Length - 1);
		return treasures[treasureInd];
	}
}
