/// <summary>
/// What touching a DestructibleObject does to the player (PlayerCollision): a dive-breakable one
/// blocks, an exit needs a key, a damaging one makes the player drop what it carries. It is a
/// prefab field and not part of the level data; the order is the one PlayerCollision tests.
/// </summary>
public enum DestructibleType
{
	DIVEBREAKABLE,
	EXIT,
	DAMAGING
}
