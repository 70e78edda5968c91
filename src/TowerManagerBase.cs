/*
 * Runs a tower made of several levels. Init builds each level, the camera, the flags, the sign,
 * the penguin queue, the lighting and the catch-all colliders once, then calls Restart, which
 * regenerates all levels and marches the penguins in. Levels sit side by side along x, each offset
 * by bufferedLevelWidth, and _levelIndex counts which one the player has reached. During a
 * transition, FinishLevel raises _levelIndex when the player clears an exit; the next playing
 * update sees _playingIndex lagging behind and completes the switch. A death spends a penguin and
 * resets the player to the level start, or, when none remain, leads to tutorial messages or the
 * continue screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TowerManagerBase : ManagerBase 
{
	public CheckpointFlag endLevelFlag;
	public LevelStartSign startLevelSign;
	
	protected LoadedLevel[] _levels;
	protected LightingTexture _lighting;
	protected PenguinQueue _penguinQueue;
	protected GRList<CheckpointFlag> _endLevelFlags;
	protected LevelStartSign _levelSign;
	
	protected int _levelIndex;
	protected int _playingIndex;
	
	protected Transform _collision;
	protected bool _firstStart;
	
	protected GRList<CameraPoint> _tutorialPoints;

	protected override bool _shouldUpdate{ get{ return !_towerOver; } }
	
	/// <summary>
	/// True once the last level is reached: with a levelCount of 5 it turns true at _levelIndex 4,
	/// which also stops updates through _shouldUpdate.
	/// </summary>
	protected virtual bool _towerOver{ get{ return _levelIndex >= LevelReader.currentTower.levelCount-1; } }
	
	protected virtual Vector3 _levelStart
	{
		get
		{
			// Converts a level's start height into world y by subtracting levelHeight_Half: a
			// playerStartHeight of 12 with levelHeight_Half 20 gives y = -8.
			return new Vector3(GameState.levelStart, _levels[_levelIndex].playerStartHeight-LevelReader.currentTower.levelHeight_Half,0);
		}
	}
	protected override void OnApplicationPause(bool p)
	{
		base.OnApplicationPause(p);
		// Opens the pause menu only mid-play: not during a transition, not before the first run,
		// not after the tower is finished, and not while time is already stopped.
		if(!_transitioning && !_firstStart && !GameState.towerFinished && Time.timeScale > 0f)
		{
			UIPauseMenu.instance.SnapPause();
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		LevelReader.ExitTower();
        // Releases the flag pool created in Init and stops the penguin queue.
        endLevelFlag.DestroyRecycler();
		_penguinQueue.Quit();
	}
	
	protected override void LateUpdate()
	{
		base.LateUpdate();
		// Refreshes the lighting texture against the camera every frame, after the base late
		// update.
		_lighting.Update(_cameraFollow.camera);
	}
	
	public override void Init (Player p, CameraFollowOrtho follow, Character c, MusicManager m, Material blockMat, Material lockMat, Material waterMat, Material waterTopMat)
	{
		base.Init(p, follow, c, m, blockMat, lockMat, waterMat, waterTopMat);
		LevelReader.LoadCurrentTower();
		// One LoadedLevel per level name; they are created once here, and Restart only resets and
		// refills them.
		_levels = new LoadedLevel[GameState.currentTower.levelNames.Length];
        for (int i = 0; i < _levels.Length; ++i)
        {
            _levels[i] = new LoadedLevel(waterMat, waterTopMat);
        }
        
        _cameraFollow.Init(_player.transform, LevelReader.currentTower.levelHeight);
        // Pools 12 end flags; PlaceFlags frees and reuses them on every level change.
        endLevelFlag.CreateRecycler(12, true);
        _endLevelFlags = new GRList<CheckpointFlag>(6);
        _levelSign = Instantiate(startLevelSign) as LevelStartSign;
        
        _penguinQueue = new PenguinQueue(_character);
        
        BackgroundManager.CreateBackground(LevelReader.currentBlocks.backgroundTexture, LevelReader.currentBlocks.backgroundParallax);
        _lighting = new LightingTexture(LevelReader.currentTower.lightingData, 50, new Vector2(-80.5f, -25));
        _tutorialPoints = new GRList<CameraPoint>(4);
        
        GenerateCollision();
        Restart();
        // Shader warmup is started only after the first Restart has built the levels.
        StartCoroutine(DelayedWarmup());
	}
	
	public override void Restart ()
	{
		base.Restart ();
		
        // Only unlocked outfits join the run, and their count sets how many penguins GameState
        // starts with.
        List<PenguinCustomizationBase> penguins = GetPenguins();
        GameState.StartLevel(penguins.Count);
        
		LevelReader.RestartTower();
		_player.Restart();
		GameState.Restart();
		
		for (int i = 0; i < _levels.Length; ++i)
		{
			_levels[i].Restart();
		}
		_penguinQueue.SetPenguins(penguins);
		_penguinQueue.Restart();
		
		var challenge = GameState.currentTower.currentChallenge;
		if(challenge != null) challenge.Setup();
        
        _levelIndex = 0;
        _playingIndex = 0;
        _music.SetSection(_levelIndex);
        // Every level is generated up front, each at its own x offset from GetLevelMatrix.
        for (int i = 0; i < _levels.Length; ++i)
        {
            GenerateLevel(i, _levels[i]);
        }
        
        _levels[0].LoadStartData(0);
        
        GameState.SetLevelData(0, _levels[0].waterHeight, LevelReader.currentTower.tutorial);
        AssignCameraPoints();
        PlaceFlags();
        PlaceSign();
        
        Vector3 startPos = _levelStart;
        _player.SetToLevel(startPos);
        _music.Wait();
        _cameraFollow.Snap();
        // The player can't start until the penguins finish marching in; FinishRestart then
        // receives the character to control.
        _penguinQueue.MarchPenguins(startPos, FinishRestart);
		
		_lighting.Restart(_cameraFollow.transform.position.x);
		HDR.lightTexture = _lighting;
		HDR.Init(transform, LevelReader.currentBlocks);
		
		// Marks the next run as the first, so OnPlayerRun calls StartGame instead of resuming
		// recording, and app pauses are ignored until then.
		_firstStart = true;
        
		GRAnalytics.SetArea (GameState.currentTower.levelNames [0]);
		
		UITutorialGestures.instance.AllowGestures();
	}
	
	public override void ContinueWithPenguins (List<PenguinCustomizationBase> p)
	{
		base.ContinueWithPenguins (p);
        // A null list means every unlocked outfit is used, as in Restart.
        if (p == null) p = GetPenguins();
        GameState.StartLevel(p.Count);
        _penguinQueue.SetPenguins(p);
        SetPlayerToStart();
	}
	
	protected override void OnPlayerRun ()
	{
		base.OnPlayerRun ();
		if(_firstStart)
		{
			StartGame();
		}
		else
		{
			GRVideoRecording.ResumeRecording();
		}
		_firstStart = false;
        UIPlayButton.instance.Hide();
	}
	
	protected override void OnPlayerKilled ()
	{
		base.OnPlayerKilled ();
		_player.DropCoins();
		_music.PlayerDied();
		
		UITutorialGestures.instance.StopGestures();
		
		Point position = _player.localGridPosition;
		GRAnalytics.DeathEvent(position.x, position.y);
		
		// KillPenguin reports whether penguins remain; if so, the next one is sent to the level
		// start after one second.
		if(GameState.KillPenguin())
		{
			StartCoroutine(DelayedSetPlayerToStart());
		}
		else
		{
			// With none left, an unfinished tutorial chains three messages and then calls
			// Continue; otherwise the continue screen appears after two seconds.
			if(!GameState.currentTower.tutorialComplete)
			{
				UITutorialManager.instance.ShowMessage(
					"If all your penguins are lost you have to start the level over.",
					new Vector2(0.5f, 0.7f),
					() => UITutorialManager.instance.ShowMessage(
						"This is still training, though.",
						new Vector2(0.5f, 0.7f),
						() => UITutorialManager.instance.ShowMessage(
							"So get up you lazy penguins!",
							new Vector2(0.5f, 0.7f),
							Continue)));
			}
			else
			{
				StartCoroutine(DelayedContinueScreen());
			}
		}
	}
	
	protected override void UpdatePlaying ()
	{
		base.UpdatePlaying ();
		// FinishLevel only raises _levelIndex; the rest of the switch to the new level happens
		// here, on a playing update after it.
		if(_playingIndex != _levelIndex)
		{
			_levels[_playingIndex].EndLevel();
			_playingIndex = _levelIndex;
			_music.StartSection(GameState.time);
			// Flags are replaced only here, so during the transition _endLevelFlags still holds
			// the old level's flags that FinishLevel indexes.
			PlaceFlags();
			LevelReader.currentTower.MoveToLevel(_levelIndex);
			UIPauseButton.instance.Show();
			
			// On a tutorial level the player and input are halted until the speech bubbles finish.
			if(_tutorialSign != null)
			{
				_player.Stop();
				_music.Wait();
				PlayerInput.allowPlayerInput = false;
				_tutorialSign.ShowSpeechBubble(GameState.currentTower.tutorialMessages[_levelIndex], TutorialBubblesFinished);
			}
		}
	}
	
	protected override void UpdateTransitioning ()
	{
		base.UpdateTransitioning ();
		// The transition ends once GameState.time turns positive, though FinishLevel still returns
		// early if no exit matches.
		if(GameState.time > 0)
		{
			FinishLevel();
		}
	}
	
	protected override void UpdateDead ()
	{
		// Time advances at 10 * moveSpeedScale / 12 per second, capped at 12: with moveSpeedScale
		// 1.2 and a 0.1 s frame, it grows by 0.1.
		GameState.time = Mathf.Min(GameState.time + Time.deltaTime * 10f * Player.moveSpeedScale / 12, 12);
	}
	
	/// <summary>
	/// The penguin queue calls this with the marched character once the march ends.
	/// </summary>
	protected virtual void FinishRestart(Character c)
	{
		_player.SetCharacter(c);
		
		UIPauseButton.instance.ShowMenu();
		
		// With a tutorial sign the speech bubbles play first, and ShowPowerups follows them.
		if(_tutorialSign != null)
		{
			_tutorialSign.ShowSpeechBubble(GameState.currentTower.tutorialMessages[_levelIndex], ShowPowerups);
		}
		else
		{
			ShowPowerups();
		}
	}
	
	protected virtual void SetPlayerToStart()
	{
        Vector3 pos = _levelStart;
        
        // The queue places its next penguin at the start and returns that penguin's character for
        // the player.
        Character c = _penguinQueue.SetToStart(pos);
		
        _player.SetToLevel(pos);
		_player.SetCharacter(c);
        _cameraFollow.Snap();
        
        _music.Wait();
        // Tutorial levels block input until the bubbles finish; TutorialBubblesFinished then
        // restores input and shows the play button.
        if(_tutorialSign != null)
        {
			PlayerInput.allowPlayerInput = false;
			_tutorialSign.ShowSpeechBubble(GameState.currentTower.tutorialMessages[_levelIndex], TutorialBubblesFinished);
			UITutorialGestures.instance.AllowGestures();
		}
        else
        {
        	UIPlayButton.instance.Show();
        }
		// Recording stays paused until OnPlayerRun resumes it.
		GRVideoRecording.PauseRecording();
	}
	
	protected IEnumerator DelayedSetPlayerToStart()
	{
		yield return new WaitForSeconds(1);
		SetPlayerToStart();
	}
	
	protected IEnumerator DelayedContinueScreen()
	{
		UIPauseButton.instance.Hide();
		AdventureBeaksAds.PlayerKilled();
		yield return new WaitForSeconds(2);
		UIContinueScreen.instance.Show();
	}
	
	protected virtual void FinishLevel()
	{
		// DetermineEndIndex picks the exit that matches the player's height; a negative result
		// means none matched, so nothing changes this frame.
		int index = _levels[_levelIndex].DetermineEndIndex(_player.transform.position.y);
		if(index < 0) return;
		
		if(_tutorialSign != null)
		{
			GRAnalytics.TutorialEvent(_levelIndex);
		}
		// The tutorial sign belongs to the level being left, so it is logged and then cleared
		// before the next level is set up.
		_tutorialSign = null;
		
		++_levelIndex;
		// Matches the x offset from GetLevelMatrix: index 2 with a width of 100 starts at x = 200.
		float levelStart = _levelIndex * LevelReader.currentTower.bufferedLevelWidth;
		
		GameState.index = _levelIndex;
		// The exit that was taken decides where the next level starts.
		_levels[_levelIndex].LoadStartData(index);
		
		GameState.SetLevelData(levelStart, _levels[_levelIndex].waterHeight, LevelReader.currentTower.tutorial);
		AssignCameraPoints();
		
		GRAnalytics.SetArea (GameState.currentTower.levelNames [_levelIndex]);
		
		// This indexes the flags still placed for the level just left, because PlaceFlags runs
		// later in UpdatePlaying.
		if(_endLevelFlags[index] != null)
		{
			_endLevelFlags[index].HitCheckpoint();
		}
		_music.FinishSection(4 + GameState.time, _towerOver);
		_music.SetSection(_levelIndex);
		
		_player.FinishLevel(_levelIndex, _levels[_levelIndex].playerStartHeight - LevelReader.currentTower.levelHeight_Half);
		PlaceSign();
		
		UIPauseButton.instance.Hide();
		
		// Moves the kill box and the corpse catcher under the new level.
		_collision.position = new Vector3(levelStart, 0, 0);
		
		if(_tutorialSign != null)
		{
			PlayerInput.allowPlayerInput = false;
		}
		
		// Checked after the increment, so the tower ends as soon as the last index is entered;
		// PlaceSign has just given that level its finish sign.
		if(_towerOver)
		{
			FinishTower();
		}
	}
	
	protected virtual void FinishTower()
	{
		PlayerInput.allowPlayerInput = false;
		_player.character.magnetEffect.Hide();
		_player.character.powerBeakEffect.Hide();
		GRVideoRecording.StopRecording();
		GameState.towerFinished = true;
		Fireworks.instance.PlayFireworks();
		AdventureBeaksAds.FinishLevel();
	}
	
	protected virtual void StartGame()
	{
		bool power = UIPowerupMenu.instance.powerbeakButton.selected;
		bool magnet = UIPowerupMenu.instance.magnetButton.selected;
		bool radar = UIPowerupMenu.instance.radarButton.selected;
		// SetPowerups takes power, radar, magnet in that order, which differs from the reading
		// order above.
		GameState.SetPowerups(power, radar, magnet);
		
		// The magnet and the artifact finder are refreshed only after the powerup choices are
		// stored.
		_player.RefreshMagnet();
		UIArtifactFinder.instance.RefreshActive();
		
		UIPowerupMenu.instance.Hide(()=>UIMissionDisplay.instance.Show());
		GRVideoRecording.BeginRecording();
		UIPauseButton.instance.Hide();
	}
	
	protected void ShowPowerups()
	{
		// Chains the powerup menu, then the play button with a 0.25 delay, whose callback
		// re-enables input.
		UIPowerupMenu.instance.Show(()=>UIPlayButton.instance.ShowDelayed(()=>PlayerInput.allowPlayerInput = true, 0.25f));
	}
	
	protected void TutorialBubblesFinished()
	{
		PlayerInput.allowPlayerInput = true;
		UIPlayButton.instance.Show();
	}
	
	protected virtual void PlaceFlags()
	{
		// Frees all pooled flags, then places one per end height of the current level at
		// GameState.levelEnd.
		endLevelFlag.recycler.FreeAll();
		_endLevelFlags.Clear();
		LoadedLevel level = _levels[_levelIndex];
		
		for(int i = 0; i < level.endHeights.count; ++i)
		{
			_endLevelFlags.Add(endLevelFlag.GetNext(new Vector3(GameState.levelEnd, level.endHeights[i],-1.5f),Quaternion.identity) as CheckpointFlag);
		}
	}
	
	protected virtual void PlaceSign()
	{
		_levelSign.transform.position = new Vector3(
			GameState.levelStart + 1.5f,	//x
			_levels[_levelIndex].playerStartHeight - LevelReader.currentTower.levelHeight_Half,	//y
			1.75f	//z
		);
		// Only the first and the last level get text; the others pass null along with their index.
		string text = null;
		if(_levelIndex == 0) text = "start";
		else if(_towerOver) text = "finish";
		
		_levelSign.SetLevel(text, _levelIndex);
	}
	
	protected virtual List<PenguinCustomizationBase> GetPenguins()
	{
        PenguinCustomizationBase[] allPenguins = ProgressKeeper.wardrobe.outfits;
        List<PenguinCustomizationBase> availablePenguins = new List<PenguinCustomizationBase>(allPenguins.Length);
        
        for(int i = 0; i < allPenguins.Length; ++i)
        {
        	// Keeps wardrobe order; if nothing is unlocked, the list is empty.
        	if(allPenguins[i].unlocked)
        	{
        		availablePenguins.Add(allPenguins[i]);
        	}
        }
        return availablePenguins;
	}
	
	protected virtual void GenerateLevel(int index, LoadedLevel level)
	{
		LoadedTower tower = LevelReader.currentTower;
		// _levels is sized from levelNames, so any index without level data is left unloaded.
		if(index >= tower.levelData.Length) return;
		
		var levelMatrix = GetLevelMatrix(index);
		level.LoadFromData(tower.levelData[index],levelMatrix,tower.prefabs, index);
	}
	
	protected virtual void BeginStreamLevel(int index, LoadedLevel level)
	{
		LoadedTower tower = LevelReader.currentTower;
		if(index >= tower.levelData.Length) return;
		
		level.BeginStream(tower.levelData[index],GetLevelMatrix(index),tower.prefabs);
	}
	
	protected virtual Matrix4x4 GetLevelMatrix(int index)
	{
		// Places level index at x = index * bufferedLevelWidth, with no rotation or scaling.
		return Matrix4x4.TRS(new Vector3(index * LevelReader.currentTower.bufferedLevelWidth,0,0), Quaternion.identity, Vector3.one);
	}
	
	protected virtual void GenerateCollision()
	{
		// Builds two 600-wide boxes under one parent, which FinishLevel moves along with each
		// level.
		_collision = new GameObject("_collision").transform;
		var corpseCatcher = new GameObject("_corpseCatcher");
		var killBox = new GameObject("_killBox");
		
		corpseCatcher.transform.parent = _collision;
		killBox.transform.parent = _collision;
		
		BoxCollider coll = corpseCatcher.AddComponent<BoxCollider>();
		
		coll.center = new Vector3(0,-32.5f,0);
		coll.size = new Vector3(600,10,40);
		
		// The kill box's center sits 2.5 units above the corpse catcher's, and the two boxes use
		// different layers.
		coll = killBox.AddComponent<BoxCollider>();
		coll.center = new Vector3(0,-30,0);
		coll.size = new Vector3(600,10,40);
		
		corpseCatcher.layer = 9;
		killBox.layer = 8;
	}
    
    protected virtual void AssignCameraPoints()
    {
        // Once the tutorial is complete, the camera uses the level's own points.
        if(GameState.currentTower.tutorialComplete)
		{
			_cameraFollow.cameraPoints = _levels[_levelIndex].cameraPoints;
			return;
		}
		
		// The list is reused and cleared on every call.
		_tutorialPoints.Clear();
		// A message on this level adds a zoom pair near the left edge: size 5 at -55, then size 10
		// at -50.
		if(GameState.currentTower.tutorialMessages[_levelIndex].message0.Length > 0)
		{
			var start = new CameraPoint();
			start.position = -55;
			start.size = 5;

			var mid = new CameraPoint();
			mid.position = start.position + 5;
			mid.size = 10;
			
			_tutorialPoints.Add(start);
			_tutorialPoints.Add(mid);
		}
		// A message on the next level adds the mirrored pair near the right edge: size 10 at 50,
		// then size 5 at 55.
		if(_levelIndex+1 < GameState.currentTower.tutorialMessages.Length
			&& GameState.currentTower.tutorialMessages[_levelIndex+1].message0.Length > 0)
		{
			var mid = new CameraPoint();
			mid.position = 50;
			mid.size = 10;

			var end = new CameraPoint();
			end.position = mid.position + 5;
			end.size = 5;
			
			_tutorialPoints.Add(mid);
			_tutorialPoints.Add(end);
		}
		
		if(_tutorialPoints.count == 0)
		{
			_cameraFollow.cameraPoints = _levels[_levelIndex].cameraPoints;
		}
		else
		{
			_cameraFollow.cameraPoints = _tutorialPoints;
		}
    }
    
    protected virtual IEnumerator DelayedWarmup()
    {
    	// Yielding a plain number resumes on the next frame, so the warmup runs after Init has
    	// returned.
    	yield return 2;
    	
		Shader.WarmupAllShaders();
    }
}
