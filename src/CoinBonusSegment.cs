/*
 * BonusSegment subclass that adds no members of its own.
 */
using UnityEngine;

public class CoinBonusSegment : BonusSegment
{
	
}
