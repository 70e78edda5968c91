/*
 * Pairs a number of penguins with a cost, both plain integers.
 */
using System;

[Serializable]
public class PenguinLifeSet {
	public int penguins;
	public int cost;
	
	public PenguinLifeSet (int p, int c)
	{
		penguins = p;
		cost = c;
	}
}
