/// <summary>
/// What a tower challenge asks for. The order is read by Challenge.useMinMax ((int)type &lt; 3: the
/// min/max counts COINS, DEATHS, ENEMIES) and Challenge.showCompletion ((int)type &lt; 4: those plus
/// BONUS), and the value is stored in the towers' Challenge data; the rest follow the order of
/// Challenge.status.
/// </summary>
public enum ChallengeType
{
	COINS,
	DEATHS,
	ENEMIES,
	BONUS,
	WATER,
	MCGUFFIN,
	SPEED,
	INVINCIBLE,
	UPSIDEDOWN
}
