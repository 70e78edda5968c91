/*
 * Stores one grid cell's coordinates, colour and orientation. Orientation 0 means empty, 0x21 to
 * 0x24 marks a triangle, and any other value is a block.
 */
using UnityEngine;

[System.Serializable]
public class BlockGridSpace
{
	public byte orientation;
	public byte x;
	public byte y;
	public byte color;

	public BlockGridSpace(byte xCoord, byte yCoord)
	{
		orientation = 0x00;
		x = xCoord;
		y = yCoord;
		color = 0x7F;
	}

	public bool occupied
	{
		get{ return orientation > 0x00; }
	}

	public bool triangle
	{
		get{ return orientation >= 0x21 && orientation <= 0x24; }
	}

	public bool block
	{
		get{ return occupied && !triangle; }
	}
}
