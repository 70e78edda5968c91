/// <summary>
/// A plain pair of integer coordinates, copied by value as a struct.
/// </summary>
public struct Point
{
	public int x;
	public int y;
	
	public Point(int xVal, int yVal)
	{
		x = xVal;
		y = yVal;
	}
}
