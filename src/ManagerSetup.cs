/*
 * Picks which gameplay manager to add to this object at scene start and passes it the scene
 * references through Init. World index 0 always gets the tutorial. Otherwise, no current tower
 * means a bonus level, and a tower picks the level or challenge manager by its challenge flag.
 */
using UnityEngine;

public class ManagerSetup : MonoBehaviour
{
	public Player player;
	public CameraFollowOrtho cameraFollow;
	public Character character;
	public Material specialBlockMaterial;
	public Material lockMaterial;
	public Material waterMaterial;
	public Material waterTop;
	public CheckpointFlag endLevelFlag;
	public LevelStartSign[] startLevelSigns;
	public MusicManager music;

	private void Start()
	{
		// Read before the branches, so the array needs an entry for every world index, even for
		// bonus levels that ignore it.
		LevelStartSign s = startLevelSigns[GameState.currentWorld.index];

		if(GameState.currentWorld.index == 0)
		{
			TutorialManager m = gameObject.AddComponent<TutorialManager>();
			m.endLevelFlag = endLevelFlag;
			m.startLevelSign = s;
			m.Init(player, cameraFollow, character, music, specialBlockMaterial, lockMaterial, waterMaterial, waterTop);
			return;
		}
		
		if(GameState.currentTower == null)
		{
			BonusManager m = gameObject.AddComponent<BonusManager>();
			m.Init(player, cameraFollow, character, music, specialBlockMaterial, lockMaterial, waterMaterial, waterTop);
			return;
		}
		
		if(!GameState.currentTower.isChallenge)
		{
			LevelManager m = gameObject.AddComponent<LevelManager>();
			m.endLevelFlag = endLevelFlag;
			m.startLevelSign = s;
			m.Init(player, cameraFollow, character, music, specialBlockMaterial, lockMaterial, waterMaterial, waterTop);
		}
		else
		{
			ChallengeManager m = gameObject.AddComponent<ChallengeManager>();
			m.endLevelFlag = endLevelFlag;
			m.startLevelSign = s;
			m.Init(player, cameraFollow, character, music, specialBlockMaterial, lockMaterial, waterMaterial, waterTop);
		}
	}
}
