/*
 * Pairs a tk2d text mesh with the coin count it currently shows.
 */
using UnityEngine;

public class TotalCoinDisplay : MonoBehaviour 
{
	public tk2dTextMesh coinDisplay;
	protected int _displayedCoins;
}
