/*
 * Runs an endless bonus run. Init sets up the camera and a flat gray global lighting texture,
 * builds four reusable black frame pieces, and then calls Restart. Every PlaceCollision call
 * extends the level data by 20 units and moves the next frame in the ring of four to 6 units past
 * the previous level end. Each transition swaps the two LoadedBonus holders and places another
 * frame. When the player dies, coins and artifacts are collected and scene 0 is loaded three
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class BonusManager : ManagerBase
{
	public const float transitionPadding = 6;
	protected LoadedBonus _currentBonus;
	protected LoadedBonus _nextBonus;
	protected Transform[] _collisions;
	protected int _bonusLevel;

    protected override void OnDestroy()
    {
        base.OnDestroy();
		LevelReader.ExitBonus();
    }
	protected override void LateUpdate()
	{
		base.LateUpdate();

		//forever make the player increase from brisk to mach 1
		Player.moveSpeedScale += .01f * Time.deltaTime;
	}
    public override void Init(Player p, CameraFollowOrtho follow, Character c, MusicManager m, Material blockMat, Material lockMat, Material waterMat, Material waterTopMat)
	{
		base.Init(p, follow, c, m, blockMat, lockMat, waterMat, waterTopMat);
		_cameraFollow.Init(_player.transform, 10f);
		
		_currentBonus = new LoadedBonus();
		_nextBonus = new LoadedBonus();

		_cameraFollow.height = 6f;
		_cameraFollow.playerCenter = .5f;


		
		// A 2x2 all-gray texture is bound to both LightingTex and _Lighting with an identity
		// LightingMatrix, so shaders that read these globals get uniform lighting.
		Texture2D tex = new Texture2D(2,2);
		tex.SetPixels(new Color[] {
			Color.gray, Color.gray,
			Color.gray, Color.gray
		});
		tex.Apply();
		
		Shader.SetGlobalTexture("LightingTex", tex);
		Shader.SetGlobalMatrix("LightingMatrix", Matrix4x4.identity);
		Shader.SetGlobalTexture("_Lighting", tex);
		
		GenerateCollisions();
	
		Restart();
	}
	public override void Restart ()
	{
		base.Restart ();
		
		_currentBonus.Clear();
		_nextBonus.Clear();

		GameState.Restart();
        _bonusLevel = 0;

        _character.recycler.FreeAll();

		// The previous character is freed first, and a fresh one is revived wearing the first
		// wardrobe outfit.
		Character c = _character.GetNext() as Character;
		c.Revive(ProgressKeeper.wardrobe.outfits[0]);

		Vector3 playerPos = new Vector3(0f, -5f, 0f);
		_player.Restart();
		_player.SetToLevel(playerPos);
		_player.SetCharacter(c);
		_cameraFollow.Snap();
		
		// Temporary bounds whose end of -26 seeds the two placements below. Those put frames at x
		// = -20 and, after the end has moved to -6, at x = 0. The call after them resets the start
		// to 0 while keeping the new end, top and bottom.
		GameState.SetLevelData(-1000f,-26f,6f,-6f, -1000f);

		PlaceCollision();
		PlaceCollision();

		GameState.SetLevelData(0f, GameState.levelEnd, GameState.levelTop, GameState.levelBottom, -1000f);

		InGameUI.IntroGame(StartGame);
	}

	protected override void OnPlayerKilled ()
	{
		base.OnPlayerKilled ();
		
		StartCoroutine(DelayedBonusRoundFinish());
	}
	protected IEnumerator DelayedBonusRoundFinish()
	{
		// Coins and artifacts are collected before the three-second wait, ahead of loading scene
		// 0.
		_player.CollectCoinsAndArtifacts();

        yield return new WaitForSeconds(3f);
		
		Application.LoadLevel(0);
	}

	protected override void UpdateTransitioning ()
	{
		base.UpdateTransitioning ();
		
		// The two LoadedBonus objects are swapped rather than reallocated.
		LoadedBonus tmp = _currentBonus;
		_currentBonus = _nextBonus;
		_nextBonus = tmp;
		PlaceCollision();
	}

	protected void PlaceCollision()
	{
		GameState.SetLevelData(GameState.levelEnd, GameState.levelEnd + 20f, GameState.levelTop, GameState.levelBottom, -1000);
		
		// Uses the end read at the start of this method, so the frame lands 6 units past the old
		// end.
		_collisions[_bonusLevel].position = new Vector3(GameState.levelEnd + 6, 0f, 0f);

        _bonusLevel++;

        // Wraps the index through 0 to 3, so the four frames are recycled in order.
        if (_bonusLevel >= 4)
            _bonusLevel = 0;
	}
	
	protected void GenerateCollisions()
	{
        _collisions = new Transform[4];

        for (int i = 0; i < _collisions.Length; i++)
            _collisions[i] = GenerateSingleCollision("_collision_" + i);
	}
	protected Transform GenerateSingleCollision(string name)
	{
		Transform parent = new GameObject(name).transform;
		Transform up = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		Transform down = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;

		// One black unlit material is created per frame and shared by its two cubes.
		Material mat = new Material(Shader.Find("Unlit/SolidColor"));
		mat.color = Color.black;
		
		up.parent = parent;
		down.parent = parent;
		
		up.renderer.sharedMaterial = mat;
		down.renderer.sharedMaterial = mat;
		
		// The cubes are one unit thick, so at ±5.5 their inner faces sit at y = ±5, just inside
		// the top 6 and bottom -6 passed to SetLevelData.
		up.localPosition = new Vector3(0f, 5.5f, 0f);
		down.localPosition = new Vector3(0f, -5.5f, 0f);
		
		up.localScale = new Vector3(20f, 1f, 8f);
		down.localScale = new Vector3(20f, 1f, 8f);
		
		up.gameObject.layer = (int)Layer.Gui3D;
		down.gameObject.layer = (int)Layer.Gui3D;

        return parent;
    }
	protected void StartGame()
	{
		// Passed to InGameUI.IntroGame in Restart, so player input is enabled only after the intro
		// finishes.
		PlayerInput.allowPlayerInput = true;
	}
}
