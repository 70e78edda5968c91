/// <summary>
/// TreasureType gives explicit values 1 to 9, so default 0 matches no member.
/// </summary>
public enum TreasureType
{
	KEYS = 1,
	COINS = 2,
	CLOTHING = 3,
	CLOTHING_COLLECTION = 5,
	CLOTHING_DISTRIBUTION = 8,
	POWERUP = 6,
	CONTINUE = 7,
    KAMCORD=9,
	NONE = 4
}

public enum TreasureDistributionType
{
	CURVE,
	LINEAR
}

public enum PowerupType
{
    COIN_MAGNET,
    POWER_BEAK,
    ARTIFACT_RADAR
}
