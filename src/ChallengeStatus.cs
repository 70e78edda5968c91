/// <summary>
/// Where a tower challenge stands during a run (Challenge.status). Only compared by name
/// (TowerData.CompleteCurrentChallenge), never stored, so the order is free.
/// </summary>
public enum ChallengeStatus
{
	INPROGRESS,
	COMPLETED,
	FAILED
}
