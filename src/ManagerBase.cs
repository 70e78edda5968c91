/*
 * Base class for the single active gameplay manager, which is reached through the static instance;
 * a second copy destroys its own object in Awake. Init loads the level blocks, instantiates the
 * player, hooks its run and kill callbacks, and gives the block and lock materials the midground
 * texture. Each LateUpdate calls one hook: UpdateDead when the player is dead, otherwise
 * UpdateTransitioning while the level time is out of bounds, otherwise UpdatePlaying.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerBase : MonoBehaviour
{
	public static ManagerBase instance
	{
		protected set;
		get;
	}
	
	protected CameraFollowOrtho _cameraFollow;
	protected Character _character;
	protected MusicManager _music;
	protected Player _player;
	protected TutorialSign _tutorialSign;
	protected Material _lockMaterial;
	
	protected virtual bool _transitioning
	{
		// True when time is negative or exceeds the level length, so both ends of the level count
		// as transitions.
		get{ return GameState.time > GameState.levelLength || GameState.time < 0f; }
	}

	protected virtual bool _shouldUpdate
	{
		get{ return true; }
	}
	
	protected virtual void Awake()
	{
		if(instance != null) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	protected virtual void OnApplicationPause(bool p)
	{
		if(p) GRGameAnalytics.SubmitData();
	}
	
	protected virtual void OnDestroy()
	{
		// Only the registered instance unhooks events, so a destroyed duplicate leaves the live
		// manager's player and recycler untouched.
		if(instance != this) return;
		
		instance = null;
		ProgressKeeper.keysChanged -= OnKeysChanged;
		_player.onRun = null;
		_player.onKilled = null;
		_character.DestroyRecycler();
	}

	protected virtual void LateUpdate()
	{
		if(!_shouldUpdate) return;
		
		if(!_player.alive)
		{
			UpdateDead();
			return;
		}
		
		if(_transitioning)
		{
			UpdateTransitioning();
			return;
		}
		
		UpdatePlaying();
	}
	
	public virtual void Init(Player p, CameraFollowOrtho follow, Character c, MusicManager m, Material blockMat, Material lockMat, Material waterMat, Material waterTopMat)
	{
		LevelReader.LoadBlocks();
		
		_player = Instantiate(p) as Player;
		_player.onRun = OnPlayerRun;
		_player.onKilled = OnPlayerKilled;
		UIArtifactFinder.instance.player = _player.transform;
		_cameraFollow = follow;
		_character = c;
		_music = m;
		
		CollectibleAnimator.Init();
		LevelUpdater.Init();
		_character.CreateRecycler(true);

		Texture mainTex = LevelReader.currentBlocks.midground.material.mainTexture;
		blockMat.mainTexture = mainTex;
		lockMat.mainTexture = mainTex;

		_lockMaterial = lockMat;
		
		// Removing before adding stops a repeated Init from subscribing twice; the direct call
		// then sets the lock colour for the current key count.
		ProgressKeeper.keysChanged -= OnKeysChanged;
		ProgressKeeper.keysChanged += OnKeysChanged;
		OnKeysChanged();
		AdventureBeaksAds.EnterGame();
	}

	public virtual void Restart()
	{

	}
	
	public virtual void Continue()
	{
		ContinueWithPenguins(null);
	}

	public virtual void ContinueWithPenguins(List<PenguinCustomizationBase> p)
	{

	}
	
	public virtual void RegisterTutorialSign(TutorialSign s)
	{
		_tutorialSign = s;
	}
	
	protected virtual void OnPlayerRun()
	{
		_music.StartSection(0f);
	}
	
	protected virtual void OnPlayerKilled()
	{

	}
	
	protected virtual void UpdatePlaying()
	{

	}
	
	protected virtual void UpdateTransitioning()
	{

	}
	
	protected virtual void UpdateDead()
	{

	}
	
	protected void OnKeysChanged()
	{
		int keys = ProgressKeeper.keys;
		
		if(keys > 0)
		{
			_lockMaterial.color = Color.white;
		}
		else
		{
			_lockMaterial.color = Color.red;
		}
	}
}
