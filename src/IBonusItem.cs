/// <summary>
/// Contract for objects that return a Treasure when asked for one.
/// </summary>
public interface IBonusItem
{
    Treasure GetTreasure();
}
