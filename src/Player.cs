/*
 * Drives a side-scrolling runner character. Update chooses land or water movement and turns input,
 * gravity or swim acceleration into an intended position. LateUpdate then passes the difference to
 * PlayerCollision.Move, kills the player if that move fails, and updates the position trails, the
 * trailing bankable objects and the animation direction. A PlayerState value gates the transitions
 * made by Jump, Duck, Stand, Dive, Fall, Land and Kill, and the shared static GameState receives
 * the time and position derived from the intended position. SetCharacter and SetToLevel prepare
 * the player, which stays WAITING until LateUpdate sees input and calls Run.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour {
	#region Constants
	/// <summary>
	/// Units per second squared; together with the jump heights it fixes the launch velocities
	/// below.
	/// </summary>
	public const float gravity = 24.0f;
	/// <summary>
	/// Applied instead of gravity only while in the DIVING state on land, 7.5 times the normal
	/// pull.
	/// </summary>
	public const float diveGravity = 180.0f;
	public const float moveSpeed = 10.0f;
	
	/// <summary>
	/// Duck multiplies these durations by moveSpeed to get distances ahead in x: 0.1 gives 1 unit
	/// and 0.5 gives 5 units. CheckUnderwater also uses duckDiveDuration as a 0.1 vertical probe
	/// offset.
	/// </summary>
	public const float duckDiveDuration = 0.1f;
	public const float duckReleaseDuration = 0.5f;
	
	/// <summary>
	/// Jump refuses once this many jumps have been made while airborne and not touching water.
	/// </summary>
	public const int maxJumps = 2;
	public const float jumpHeight = 3.0f;
	public const float bouncePadJumpHeight = 12.0f;
	public const float stepHeight = 1.25f;
	
	public const float standingHeight = 1.8f;
	public const float duckingHeight = 0.8f;
	
	/// <summary>
	/// Vertical speed limits and accelerations used by UpdateWaterPosition, SetSwimDirection and
	/// PointOnSwimPath; the velocity limits are magnitudes and are negated for downward motion.
	/// </summary>
	public const float waterMaxClimbVelocity = 12.0f;
	public const float waterMaxFallVelocity = 12.0f;
	public const float waterMaxDiveVelocity = 24.0f;
	public const float waterClimbAcceleration = 96.0f;
	public const float waterFallAcceleration = 24.0f;
	public const float waterDiveAcceleration = 96.0f;
	#endregion
	
	#region PublicProperties
	/// <summary>
	/// Static and shared. Both update paths scale Time.deltaTime by it, so it speeds up gravity and
	/// swimming as well as horizontal travel. Restart sets it back to 1.
	/// </summary>
	public static float moveSpeedScale = 1.0f;
	
#region Physics
	/// <summary>
	/// v = sqrt(2gh) reaches height h under gravity g: sqrt(2*24*3) = 12 here, and sqrt(2*24*12) =
	/// 24 for the pad.
	/// </summary>
	public static float calculatedJumpVelocity { get { return Mathf.Sqrt(2.0f * gravity * jumpHeight); } }
	public static float calculatedJumpPadVelocity { get { return Mathf.Sqrt(2.0f * gravity * bouncePadJumpHeight); } }
	/// <summary>
	/// Time to rise and fall back to the same height, 2v/g = 24/24 = 1 second.
	/// </summary>
	public static float calculatedJumpTime { get { return ((calculatedJumpVelocity * 2.0f) / gravity); } }
	
	public static float calculatedMoveSpeed { get { return moveSpeed * moveSpeedScale; } }
	public Point localGridPosition {
		get {
			Point p;
			Vector3 pos = _transform.position;
			// Algebraically this is floor(pos.x - levelStart + 0.5), the column counted from the
			// level start rounded to nearest; x = levelStart + 3.6 gives column 4.
			p.x = Mathf.FloorToInt((pos.x + 80.5f) - ((GameState.levelStart + 80.5f) - 0.5f));
			// floor(pos.y + 15.5), so y = 0 maps to row 15 and y = -15.5 to row 0.
			p.y = Mathf.FloorToInt(15 + (pos.y + 0.5f));
			return p;
		}
	}
#endregion
	public PlayerState state { get { return _state; } }
	public bool alive { get { return (_state != PlayerState.DEAD); } }
	/// <summary>
	/// WAITING and DEAD are neither airborn nor grounded.
	/// </summary>
	public bool airborn { get { return ((_state == PlayerState.FALLING) ||
	                                        (_state == PlayerState.DIVING)); } }
	public bool grounded { get { return ((_state == PlayerState.DUCKING)  ||
	                                        (_state == PlayerState.RUNNING)); } }
	
	/// <summary>
	/// Distance run since the level start divided by the unscaled move speed; 20 units in gives
	/// 2.0.
	/// </summary>
	public float calculatedPlayerTime { get { return (_transform.position.x - GameState.levelStart) / moveSpeed; } }
	
	/// <summary>
	/// onRun fires from LateUpdate when the player leaves WAITING; onKilled fires from Kill.
	/// </summary>
	public System.Action onRun;
	public System.Action onKilled;
#endregion

#region NovelProperties
	public Character character { get { return _character; } }
	public bool underwater { get { return _underwater; } }
	
	public RecycleableObject bloodSplat;
	public RecycleableEffect bloodEffect;
	public RecycleableParticle hitEffect;
	
	public PlayerLight playerLight;
	
	public PlayerCollision collision;
	public CoinMagnet magnet;
	
	public ParticleSystem bubbles;
	public ParticleSystem smoke;
	public ParticleSystem jumpPad;
	
	public RecycleableEffect splash;
	
	public BubbleTrail bubbleTrail;
	
	public Transform coinEffect;
	public Transform enemyEffect;
#endregion
	
	
	#region PrivateVariables
	// State
	protected PlayerState _state;
	protected Character _character;
	protected Vector3 _velocity;
	/// <summary>
	/// Written by the Update movement steps and consumed by LateUpdate, which moves collision
	/// toward it.
	/// </summary>
	protected Vector3 _intendedPosition;
	
	// Gravity
	protected float _jumpVelocity;
	/// <summary>
	/// Cached once in Awake from the calculated properties.
	/// </summary>
	protected float _bouncePadVelocity;
	
	// Jump
	protected int _jumpCount;
	
	// Duck
	protected float _duckDivePos = 0.0f;
	/// <summary>
	/// World x positions set by Duck. Stand checks the release point and Fall checks the dive
	/// point.
	/// </summary>
	protected float _duckReleasePos = 0.0f;
	
	// Bank
	protected int _collectedCoins;
	protected int _collectedKeys;
	/// <summary>
	/// Kept in pickup order. LateUpdate places each one further back along the position trail, and
	/// DoAddChests banks them from the end.
	/// </summary>
	protected GRList<BankableObject> _bankableObjects;
	
	// Position
	protected Transform _transform;
	
	// Tutorial
	protected int _autoIndex;
	
	// Water
	protected bool _underwater;
	protected bool _touchingWater;
	/// <summary>
	/// Last y recorded while touching water. CheckUnderwater uses it to keep an airborne player
	/// underwater.
	/// </summary>
	protected float _waterExitHeight;
	
	// Jump Pad
	protected bool _touchingJumpPad;
	
	// Rope
	protected Rope _rope;
	
	protected Transform _movingPlatform;
	protected Vector3 _movingPlatformPosition;
	
	// Trail
	protected VectorTrail _positionTrail;
	protected VectorTrail _groundedTrail;
	/// <summary>
	/// Last grid cell accepted by LateUpdate; cells outside columns 0 to 120 are not stored.
	/// </summary>
	protected Point _lastPoint;
	
	// Sound
	protected int _slideSound = -1;
	
	// BubbleTrails
	protected BubbleTrail _currentTrail;
	
	// Effects
	protected float _coinEffectTimer;
	/// <summary>
	/// Counts down from 0.2 seconds; Update shrinks the matching effect as it runs out.
	/// </summary>
	protected float _enemyEffectTimer;

	/// <summary>
	/// Swim phase flags. At most one drives the choice of water acceleration; StopDiving clears
	/// _diving and Land clears both.
	/// </summary>
	protected bool _swimmingUp;
	protected bool _diving;
	#endregion
		
	#region Setup
	/// <summary>
	/// Caches the transform and jump velocities, creates the effect pools and trails, and detaches
	/// the two hit effects so they stay where they are placed instead of following the player.
	/// </summary>
	void Awake() {
		_transform = this.transform;
		
		_jumpVelocity = calculatedJumpVelocity;
		_bouncePadVelocity = calculatedJumpPadVelocity;
		
		// Pool sizes per effect; OnDestroy releases the same five pools.
		bloodEffect.CreateRecycler(3, true);
		bloodSplat.CreateRecycler(5, true);
		splash.CreateRecycler(4, true);
		hitEffect.CreateRecycler(4, true);
		bubbleTrail.CreateRecycler(5, true);
		
		_bankableObjects = new GRList<BankableObject>(6);
		
		_positionTrail = new VectorTrail(20, 0.5f);
		_groundedTrail = new VectorTrail(10, 2.0f);
		
		// Zero scale hides the effect until a hit sets it to one.
		coinEffect.parent = null;
		coinEffect.localScale = Vector3.zero;
		enemyEffect.parent = null;
		enemyEffect.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// The coin bank is optional, so it is only pointed at the player when an instance exists.
	/// </summary>
	void Start() {
		if(UICoinBank.instance != null)
			UICoinBank.instance.Target(_transform);
	}
	#endregion
	
	#region GameStates
	/// <summary>
	/// The effect timers run even while waiting or dead. Scale falls linearly from 1 to 0 over 0.2
	/// s, for example 0.5 with 0.1 s left.
	/// </summary>
	void Update() {
		if(_coinEffectTimer > 0.0f) {
			_coinEffectTimer -= Time.deltaTime;
			if(_coinEffectTimer <= 0.0f)
				coinEffect.localScale = Vector3.zero;
			else
				coinEffect.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _coinEffectTimer / 0.2f);
		}
		
		if(_enemyEffectTimer > 0.0f) {
			_enemyEffectTimer -= Time.deltaTime;
			if(_enemyEffectTimer <= 0.0f)
				enemyEffect.localScale = Vector3.zero;
			else
				enemyEffect.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _enemyEffectTimer / 0.2f);
		}
		
		if(_state == PlayerState.WAITING)
			return;
		
		if(!alive)
			return;
		
		// Probes half a unit above the feet. The light and HDR are only switched when the result
		// differs from the light's current state, so enter and exit are not repeated each frame.
		bool isInCave = GameState.ForegroundAtPosition(_transform.position + new Vector3(0.0f, 0.5f, 0.0f));
		if(isInCave && !playerLight.on) {
			playerLight.Switch(true);
			character.ShowLight(true);
			HDR.EnterCave();
		} else if(!isInCave && playerLight.on) {
			playerLight.Switch(false);
			character.ShowLight(false);
			HDR.ExitCave();
		}
		
		// Reapplied every frame while game time is strictly between 0 and 12.
		if(GameState.time > 0.0f && GameState.time < 12.0f)
			collision.SetFloor(float.NegativeInfinity);
		
		// Must run first, because it can flip _underwater and the state before the movement path
		// is chosen.
		CheckUnderwater();
		if(!_underwater)
			UpdateLandPosition();
		else
			UpdateWaterPosition();
		
		
		// Uses the intended x rather than the position after collision, so GameState leads the
		// resolved movement by one frame.
		GameState.time = (_intendedPosition.x - GameState.levelStart) / moveSpeed;
		GameState.position = _intendedPosition;
	}
	
	/// <summary>
	/// Order matters: it reconciles the state with the collision results from the last LateUpdate
	/// (landing or falling), applies ceiling and input, and only then integrates gravity and the
	/// intended position.
	/// </summary>
	void UpdateLandPosition() {
		float delta = Time.deltaTime * moveSpeedScale;
		bool grounded = collision.grounded;
		// The local grounded comes from collision, while this.grounded is the state-based
		// property; a mismatch triggers Land or Fall.
		if(grounded && !this.grounded)
			Land();
		else if(!grounded && this.grounded)
			Fall();
		
		if(collision.ceiling)
			_velocity.y = Mathf.Min(_velocity.y, 0.0f);
		
		if(PlayerInput.inputState == InputState.PRESSINGDUCK) {
			if(this.airborn)
				Dive();
			else
				Duck();
		} else {
			// Called every frame without duck input; Stand itself decides whether an unforced
			// release is allowed yet.
			Stand(false);
		}
		
		if(PlayerInput.inputState == InputState.PRESSINGJUMP)
			Jump();

		
		// Only FALLING and DIVING accumulate vertical speed. At 60 fps with scale 1, one falling
		// frame subtracts about 0.4. Other states zero it, and collision follows the ground.
		if(_state == PlayerState.FALLING) {
			// Gravity 
			_velocity.y -= delta * gravity;
		} else if(_state == PlayerState.DIVING) {
			_velocity.y -= delta * diveGravity;
		} else {
			_velocity.y = 0.0f;
		}
		
		// The x part is the moveSpeed set by SetToLevel, so the player always advances.
		_intendedPosition = _transform.position + (_velocity * delta);
		
		// Rope Positioning
		if(_rope != null && !_rope.Swing(ref _intendedPosition)) {
			_rope = null;
			_velocity.y = 0.0f;
		}
	}
	
	/// <summary>
	/// Picks an acceleration and clamp range from the input first, then from the continuing swim-up
	/// or dive phase, and otherwise drifts toward the slow fall speed.
	/// </summary>
	void UpdateWaterPosition() {
		float delta = Time.deltaTime * moveSpeedScale;
		
		// First calculate acceleration
		float acceleration;
		float maxVelocity = waterMaxClimbVelocity;
		float minVelocity = -waterMaxDiveVelocity;
		if(PlayerInput.inputState == InputState.PRESSINGJUMP) {
			// Jump Underwater
			if(!_touchingWater) {
				// Going to jump above the water
				_underwater = false;
				_velocity.y = 0.0f;
				_jumpCount = 1;
				_state = PlayerState.FALLING;
				UpdateLandPosition();
				return;
			} else {
				// Swim Up Underwater
				_swimmingUp = true;
				StopDiving();
				acceleration = waterClimbAcceleration;
				
				SFXManager.PlaySound("jump_underwater");
				_character.SwimJump();
			}
		} else if(PlayerInput.inputState == InputState.PRESSINGDUCK) {
			// Dive
			_swimmingUp = false;
			// The dive sound and bubble trail start only when a dive begins off the ground. The
			// trail is attached once and stays until StopDiving detaches it.
			if(!_diving && !collision.grounded) {
				SFXManager.PlaySound("dive_underwater");
				if(_currentTrail == null) {
					_currentTrail = bubbleTrail.GetNext() as BubbleTrail;
					_currentTrail.Attach(character.spine0, collision.moveDirection);
				}
			}
			_diving = true;
			acceleration = -waterDiveAcceleration;
		} else if(_swimmingUp) {
			// Continue Swimming Upwards
			if(_velocity.y >= waterMaxClimbVelocity)
				_swimmingUp = false;
			
			if(_swimmingUp)
				acceleration = waterClimbAcceleration;
			else
				acceleration = -waterFallAcceleration;
		} else if(_diving) {
			// Continue Diving
			if(_velocity.y <= -waterMaxDiveVelocity)
				StopDiving();
				
			if(_diving)
				acceleration = -waterDiveAcceleration;
			else
				acceleration = waterClimbAcceleration;
		} else {
			// Regular Swimming
			if(_velocity.y < -waterMaxFallVelocity) {
				acceleration = waterFallAcceleration;
				minVelocity = -waterMaxDiveVelocity;
				maxVelocity = -waterMaxFallVelocity;
			} else {
				acceleration = -waterFallAcceleration;
				minVelocity = -waterMaxFallVelocity;
				maxVelocity = waterMaxClimbVelocity;
			}
		}
		
		_velocity.y = Mathf.Clamp(_velocity.y + acceleration * delta, minVelocity, maxVelocity);
		
		// An upward swim slower than the floor's vertical speed is cancelled.
		if(_swimmingUp && _velocity.y > 0.0f && _velocity.y < collision.verticalFloorSpeed) {
			_swimmingUp = false;
			_velocity.y = 0.0f;
		}
		
		// Contact clamps the velocity in one direction only: ground removes downward speed and
		// ends a dive, and the ceiling removes upward speed.
		if(collision.grounded) {
			_velocity.y = Mathf.Max(_velocity.y, 0.0f);
			StopDiving();
		}
		if(collision.ceiling) {
			_velocity.y = Mathf.Min(_velocity.y, 0.0f);
			_swimmingUp = false;
		}
		
		
		_intendedPosition = _transform.position + (_velocity * delta);
	}
	
	/// <summary>
	/// A WAITING player starts on any mapped input or on the first input beginning while input is
	/// allowed. A start from a raw press sets ignoreNextInput so the same press is not reused;
	/// otherwise the mapped input is cleared.
	/// </summary>
	void LateUpdate() {
	 	if(_state == PlayerState.WAITING) {
			if((PlayerInput.inputState != InputState.NONE) ||
					(PlayerInput.allowPlayerInput && (InputManager.inputs[0].gamePhase == InputPhase.BEGAN))) {
				Run();
				if(PlayerInput.inputState == InputState.NONE)
					PlayerInput.ignoreNextInput = true;
				else
					PlayerInput.ClearInput();
				
				if(onRun != null)
					onRun();
			}
		} else {
			if(!alive)
				return;
			
			// The moving platform and jump pad flags are cleared before every Move.
			Vector3 delta = _intendedPosition - _transform.position;
			_movingPlatform = null;
			_touchingJumpPad = false;
			// A failed move is fatal; Kill runs and the rest of the frame's updates are skipped.
			if(!collision.Move(delta)) {
				Kill();
				return;
			}
			
			// The grounded trail only records floors not on layer 14.
			if(collision.floorCollider != null && collision.floorCollider.gameObject.layer != 14)
				_groundedTrail.UpdatePoints(_transform.position);
			
			// Repeats until UpdatePoints returns false, so a long move can add several trail
			// points in one frame.
			bool stillUpdating = true;
			while(stillUpdating)
				stillUpdating = _positionTrail.UpdatePoints(_transform.position);
			
			if(collision.ceiling)
				character.HitHead();
			
			if(_underwater)
				SetSwimDirection();
			else
				_character.SetDirection(collision.moveDirection);
				
			
			// t is the fraction toward the next trail point. Object i is placed between points
			// 4(i+1) and 4(i+1)-1, for example 4 and 3 and then 8 and 7, so each object sits four
			// points behind the one before it.
			float t = _positionTrail.TimeToNextPoint(_transform.position);
			for(int i = 0; i < _bankableObjects.count; i++) {
				int j = (i + 1) * 4;
				
				// Keep distance between each object the same throughout turns, etc
				_bankableObjects[i].Trail(Vector3.Lerp(_positionTrail[j], _positionTrail[j - 1], t));
			}
			
			_character.runSpeed = collision.adjustedMoveSpeed;
			HDR.Update(_transform.position);
			
			Point localPoint = localGridPosition;// Sync with collision grid
			if(_lastPoint.x != localPoint.x || _lastPoint.y != localPoint.y) {
				// Columns outside 0 to 120 end the update without storing the cell.
				if(localPoint.x < 0 || localPoint.x >= 121) {
					return;
				}
				_lastPoint = localPoint;
			}
		}
	}

	void OnDestroy() {
		bloodEffect.DestroyRecycler();
		bloodSplat.DestroyRecycler();
		splash.DestroyRecycler();
		hitEffect.DestroyRecycler();
		bubbleTrail.DestroyRecycler();
	}
	#endregion
	
	#region PlayerStates
	
	/// <summary>
	/// Clears the counters and the bankable list without dropping the objects, and resets the speed
	/// scale.
	/// </summary>
	public void Restart() {
		bloodEffect.recycler.FreeAll();
		bloodSplat.recycler.FreeAll();
		
		GameState.time = calculatedPlayerTime;
		moveSpeedScale = 1.0f;
		_collectedCoins = 0;
		_collectedKeys = 0;
		_bankableObjects.Clear();
	}
	
	public void Stop() {
		_state = PlayerState.WAITING;
		_character.Stop();
		
		if(AdventureBeaksQuality.particles)
			bubbles.Stop();
	}
	
	/// <summary>
	/// An underwater start plays the swim animation and bubbles instead of running.
	/// </summary>
	public void Run() {
		_state = PlayerState.RUNNING;
		
		if(!_underwater)
			_character.Run(false);
		else {
			_character.Swim(true);
			if(AdventureBeaksQuality.particles)
				bubbles.Play();
		}
		
		magnet.Activate();
		character.RefreshPowerups();
	}
	
	/// <summary>
	/// Places the player and resets motion, jumps, trails, light, diving and magnet.
	/// CheckUnderwater(false) updates the water flags without a splash or a state change, and the
	/// state is then forced to WAITING.
	/// </summary>
	public void SetToLevel(Vector3 position) {
		_jumpCount = 0;
		_transform.position = position;
		_intendedPosition = position;
		CheckUnderwater(false);
		_state = PlayerState.WAITING;
		_autoIndex = 0;
		
		_velocity.x = moveSpeed;
		_velocity.y = 0.0f;
		
		GameState.time = calculatedPlayerTime;
		
		_touchingJumpPad = false;
		
		_movingPlatform = null;
		
		playerLight.ForceSwitch(false);
		
		_swimmingUp = false;
		StopDiving();
		
		_positionTrail.ResetPoints(_transform.position, Vector3.left);
		_groundedTrail.ResetPoints(_transform.position, Vector3.left);
		
		collision.ClearFloor();
		collision.Move(Vector3.zero);
		
		magnet.Deactivate();
	}
	
	/// <summary>
	/// A null character keeps the current one. The tesla ball is re-parented under the character's
	/// magnet effect with unit scale and no rotation.
	/// </summary>
	public void SetCharacter(Character c) {
		if(c != null) {
			_character = c;
			_character.Control(_transform);
			
			magnet.teslaBall.transform.parent = c.magnetEffect.transform;
			magnet.teslaBall.transform.localScale = Vector3.one;
			magnet.teslaBall.transform.localRotation = Quaternion.identity;
		}
		
		// ForceSwitch sets the light from the new position whatever its previous state.
		if(GameState.ForegroundAtPosition(transform.position + new Vector3(0.0f, 0.5f, 0.0f))) {
			playerLight.ForceSwitch(true);
			character.ShowLight(true);
			HDR.EnterCave();
		} else {
			playerLight.ForceSwitch(false);
			character.ShowLight(false);
			HDR.ExitCave();
		}
		
		
		_character.SetDirection(Vector3.right);
		playerLight.Attach(_character.lightParent);
	}
	
	/// <summary>
	/// Setting both the transform and the intended position gives LateUpdate a zero delta, so
	/// collision does not pull the player back.
	/// </summary>
	public void StartBonus(Vector3 position) {
		_transform.position = position;
		_intendedPosition = position;
	}
	
	public void EndBonus(Vector3 position) {
		_transform.position = position;
		_intendedPosition = position;
	}
	
	public void FinishLevel(int nextLevelIndex, float nextHeight) {
		bloodEffect.recycler.FreeAll();
		bloodSplat.recycler.FreeAll();
		
		GameState.time = calculatedPlayerTime;
		collision.SetFloor(nextHeight);// Instantly set floor, don't play throw through floor animation
		
		if(GameState.ForegroundAtPosition(transform.position + new Vector3(0.0f, 0.5f, 0.0f))) {
			playerLight.ForceSwitch(true);
			character.ShowLight(true);
			HDR.EnterCave();
		} else {
			playerLight.ForceSwitch(false);
			character.ShowLight(false);
			HDR.ExitCave();
		}
	}
	
	/// <summary>
	/// Coins are reset without being added here, keys are added at once, and chests and artifacts
	/// are banked over time by DoAddChests.
	/// </summary>
	public void CollectCoinsAndArtifacts(System.Action callback = null) {
		_collectedCoins = 0;
		
		ProgressKeeper.AddKeys(_collectedKeys);
		_collectedKeys = 0;
		
		// Bank chests and artifacts
		StartCoroutine(DoAddChests(callback));
	}
	#endregion
	
	#region ObjectNotifications
	
	public void RefreshMagnet() {
		magnet.Activate();
		_character.RefreshPowerups();
	}
	
	/// <summary>
	/// Banks one object from the end of the list every 0.15 s. Any object that is not a
	/// TreasureChest is treated as an ArtifactPiece. The callback waits until at least 2 s have
	/// passed: 4 objects take 0.6 s plus a 1.4 s wait, and 14 or more get no extra wait.
	/// </summary>
	protected System.Collections.IEnumerator DoAddChests(System.Action callback) {
		float time = 0.0f;
		while(_bankableObjects.count > 0) {
			TreasureChest t = _bankableObjects[(_bankableObjects.count - 1)] as TreasureChest;
			if(t) {
				UIChestBank.instance.BankChest(t);
			} else {
				ArtifactPiece p = _bankableObjects[(_bankableObjects.count - 1)] as ArtifactPiece;
				UIArtifactBank.instance.BankPiece(p);
			}
			_bankableObjects.RemoveAt(_bankableObjects.count - 1);
			yield return new WaitForSeconds(0.15f);
			time += 0.15f;
		}
		
		float delay = 2.0f - time;
		if(delay > 0.0f)
			yield return new WaitForSeconds(delay);
		
		if(callback != null)
			callback();
	}
	
	/// <summary>
	/// Only coins add to the coin bank and show the coin effect, but every collectible gets
	/// Collect.
	/// </summary>
	public void HitCollectible(Collectible c) {
		Coin coin = c as Coin;
		if(coin) {
			Transform t = coin.transform;
			if(UICoinBank.instance != null)
				UICoinBank.instance.AddCoin(t, 1);
			
			coinEffect.eulerAngles = new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(0.0f, 360.0f));
			coinEffect.localScale = Vector3.one;
			coinEffect.position = t.position + new Vector3(0.0f, 0.0f, -2.0f);
			_coinEffectTimer = 0.2f;
		}
		c.Collect();
	}
	
	public void HitRope(Rope r) {
		_rope = r;
	}
	
	public void HitBankableObject(BankableObject b) {
		b.Grab();
		_bankableObjects.Add(b);
	}
	
	/// <summary>
	/// Returns false, with no reward or bounce, when the enemy's Kill refuses. A bounce sets the
	/// jump count to 0 first, so it counts as the first jump and a double jump stays available.
	/// </summary>
	public bool HitEnemy(Collider c, bool jump) {
		if(!c.gameObject.GetComponent<Enemy>().Kill(_velocity, true))
			return false;
		
		_collectedCoins += c.gameObject.GetComponent<Enemy>().coins;
		PlayerInput.ClearInput();
		
		if(jump && !_underwater) {
			_jumpCount = 0;
			Jump();
			PlayerInput.ClearInput();
		}
		
		enemyEffect.eulerAngles = new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(0.0f, 360.0f));
		enemyEffect.localScale = Vector3.one;
		enemyEffect.position = _transform.position + new Vector3(0.0f, 0.0f, -2.0f);
		_enemyEffectTimer = 0.2f;
		
		return true;
	}
	
	public void DropCoins() {
		for(int i = 0; i < _bankableObjects.count; i++)
			_bankableObjects[i].Drop();
		
		_bankableObjects.Clear();
		
		if(_collectedCoins == 0 && _collectedKeys == 0)
			return;
		
		_collectedCoins = 0;
		_collectedKeys = 0;
	}
	
	public void BreakPlatform(DestructibleObject d) {
		d.Destroy(_transform.position, _velocity);
	}
	#endregion
	
	#region BasicMovement
	/// <summary>
	/// Airborne and out of water, count 1 allows the second jump and count 2 blocks it. Touching
	/// water or collision ground resets the count. A jump pad launches at 24 instead of 12.
	/// </summary>
	protected void Jump() {
		if(airborn && !_touchingWater && _jumpCount >= maxJumps)
			return;
		
		if(_touchingWater || collision.grounded)
			_jumpCount = 0;
		
		if(_state == PlayerState.DUCKING)
			Stand(true);
		
		if(_rope != null)
			_rope = null;
		
		_state = PlayerState.FALLING;
		
		if(collision.onJumpPad) {
			_velocity.y = _bouncePadVelocity;
			
			BouncePad b = collision.floorCollider.GetComponent<BouncePad>();
			if(b)
				b.Activate();
			
			jumpPad.Play(true);
			SFXManager.PlaySound("jump_pad");
		} else {
			_velocity.y = _jumpVelocity;
			SFXManager.PlaySound("jump");
		}
		
		_jumpCount++;
		_movingPlatform = null;
		
		if(!_underwater) {
			if(_jumpCount == 1)
				_character.Jump(true);
			else
				_character.DoubleJump(true);
		} else
			_character.SwimJump();
	}
	
	/// <summary>
	/// At x = 100 the dive point becomes 101 and the release point 105.
	/// </summary>
	protected void Duck() {
		if(airborn)
			return;
		
		if(_state == PlayerState.DUCKING)
			return;
		
		// Can't duck underwater
		if(underwater)
			return;
		
		_state = PlayerState.DUCKING;
		
		_duckReleasePos = _transform.position.x + duckReleaseDuration * moveSpeed;
		_duckDivePos = _transform.position.x + duckDiveDuration * moveSpeed;
		
		_character.Slide(false);
		_slideSound = SFXManager.PlaySound("slide", true, 0.25f);
	}
	
	/// <summary>
	/// Unforced, it does nothing while airborne, while already running, or under the swipe scheme
	/// before the release point. Forced calls skip all three checks.
	/// </summary>
	protected void Stand(bool force) {
		// Unless forced, you cannot unduck unless you 
		// are past the duck release point and on the ground
		if(!force) {
			if(airborn)
				return;
			
			if(PlayerInput.controlScheme == ControlScheme.SWIPE) {
				if(_transform.position.x < _duckReleasePos)
					return;
			}
			
			if(_state == PlayerState.RUNNING)
				return;
		}
		
		_state = PlayerState.RUNNING;
		if(!_underwater)
			_character.Run(force);
		
		SFXManager.StopSound(_slideSound);
	}
	
	/// <summary>
	/// Keeps only downward vertical speed, so a dive never continues upward motion.
	/// </summary>
	protected void Dive() {
		if(grounded)
			return;
		
		if(_state == PlayerState.DIVING)
			return;
		
		if(_rope != null) {
			_rope = null;
			_velocity.y = 0.0f;
		}
		
		_state = PlayerState.DIVING;
		
		_velocity.y = Mathf.Min(_velocity.y, 0.0f);
		
		if(!_underwater) {
			_character.Dive(false);
			SFXManager.PlaySound("dive");
		}
	}
	
	/// <summary>
	/// Dives if duck was pressed without ducking, or if the player was ducking and has not yet
	/// passed the dive point one unit past the duck start. Otherwise a held jump survives, leaving
	/// both jumps for a mid-air jump.
	/// </summary>
	protected void Fall() {
		PlayerState previousState = _state;
		if(_state == PlayerState.DUCKING)
			Stand(true);
		
		_state = PlayerState.FALLING;
		
		bool startDive = (PlayerInput.inputState == InputState.PRESSINGDUCK && previousState != PlayerState.DUCKING);
		if(startDive || (previousState == PlayerState.DUCKING && _duckDivePos > _transform.position.x)) {
			// Holding down on a jump
			Dive();
		} else {
			// Just a fall
			if(PlayerInput.inputState != InputState.PRESSINGJUMP)
				PlayerInput.ClearInput();
			
			if(!_underwater)
				_character.Fall();
		}
	}
	
	/// <summary>
	/// Landing from a dive with duck held turns into a duck. Setting the dive point to the current
	/// x keeps an immediate fall from auto-diving.
	/// </summary>
	protected void Land() {
		if(grounded)
			return;
		
		PlayerState previousState = _state;
		if(airborn)
			_state = PlayerState.RUNNING;
		
		if(previousState == PlayerState.DIVING && PlayerInput.inputState == InputState.PRESSINGDUCK) {
			Duck();
			_duckDivePos = _transform.position.x;
		} else if(!_underwater)
			_character.Run(false);
		
		if(!_touchingWater) {
			// -0.5 times vertical speed, floored; a landing at -12 gives 6, and any landing slower
			// than 2 gives 0 and no smoke.
			int landingIntensity = Mathf.FloorToInt(_velocity.y * -0.5f);
			if(landingIntensity > 0 && AdventureBeaksQuality.particles) {
				smoke.Stop(true);
				smoke.Play(true);
			}
		}
		_jumpCount = 0;
		_velocity.y = 0.0f;
		_swimmingUp = false;
		
		StopDiving();
		
		SFXManager.PlaySound("land");
	}
	
	/// <summary>
	/// StopAllCoroutines also cancels a running DoAddChests, so its callback never fires after
	/// death.
	/// </summary>
	protected void Kill() {
		HDR.Damage();
		
		if(_state == PlayerState.DUCKING)
			SFXManager.StopSound(_slideSound);
		
		_state = PlayerState.DEAD;
		
		Vector3 bloodPosition = collision.killPoint;
		bloodPosition.z = -2.0f;
		hitEffect.GetNext(bloodPosition);
		
		_character.Kill(_velocity * 2.0f);
		
		CameraShake.Shake(0.25f, 0.2f);
		
		StopAllCoroutines();
		
		playerLight.Switch(false);
		
		if(_currentTrail != null) {
			_currentTrail.Detach();
			_currentTrail = null;
		}
		
		if(AdventureBeaksQuality.particles)
			bubbles.Stop();
		
		if(onKilled != null)
			onKilled();
		
		magnet.DropBankables();
	}
	
	/// <summary>
	/// Water touch uses the surface height, or the previous one while game time is below -1.4, plus
	/// a water cell probe. Once underwater, the test changes to a probe 1.1 above on ground, or in
	/// the air to touching water or being above the last touching height. With updateAnimation
	/// false, HDR still hears the change but no splash or state change happens.
	/// </summary>
	protected void CheckUnderwater(bool updateAnimation = true) {
		float height = GameState.time < -1.4f ? GameState.previousWaterHeight : GameState.waterHeight;
		
		bool touching = _transform.position.y < height || GameState.WaterAtPosition(_transform.position + new Vector3(0.0f, duckDiveDuration, 0.0f));
		if(touching != _touchingWater) {
			if(touching) {
				if(updateAnimation) {
					splash.GetNext(_transform.position);
					SFXManager.PlaySound("splash");
					if(AdventureBeaksQuality.particles)
						bubbles.Play();
				}
				
				HDR.EnterWater();
			}
			else {
				if(AdventureBeaksQuality.particles)
					bubbles.Stop();
				
				HDR.ExitWater();
			}
		}
		_touchingWater = touching;
		
		if(_touchingWater) {
			_waterExitHeight = _transform.position.y;
			GameState.touchedWater = true;
		}
		
		// Check Underwater
		bool underwater;
		
		Vector3 overHeadPoint = _transform.position + new Vector3(0.0f, 2.5f, 0.0f);
		bool aboveWater = overHeadPoint.y < height || (GameState.WaterAtPosition(overHeadPoint) && _touchingWater);
		if(!_underwater) {
			underwater = aboveWater;
		} else {
			if(collision.grounded) {
				overHeadPoint = _transform.position + new Vector3(0.0f, 1.1f, 0.0f);
				underwater = (overHeadPoint.y < height || (_touchingWater && GameState.WaterAtPosition(overHeadPoint)));
			} else {
				underwater = (_touchingWater || _transform.position.y > _waterExitHeight);
			}
		}
		
		if(_underwater == underwater)
			return;// No change
		
		_underwater = underwater;
		
		if(!updateAnimation)
			return;
		
		if(!_underwater) {// Come up for air
			if(collision.grounded) {
				_state = PlayerState.RUNNING;
				_character.Run();
				_velocity.y = 0.0f;
			} else {
				_state = PlayerState.FALLING;
				_character.Fall();
			}
		} else {// Go underwater
			SFXManager.StopSound(_slideSound);
			_character.Swim();
			
			StopDiving();
			_swimmingUp = false;
		}
	}
	
	/// <summary>
	/// Facing comes from the trail two to three points back, or from the ground normal on ground.
	/// Three points predicted 0.04, 0.08 and 0.12 s ahead shape the swim pose.
	/// </summary>
	protected void SetSwimDirection() {
		float t = _positionTrail.TimeToNextPoint(_transform.position);
		Vector3 direction;
		if(!collision.grounded) {
			Vector3 previous = Vector3.Lerp(_positionTrail[3], _positionTrail[2], t);
			direction = _transform.position - previous;
			direction.Normalize();
		} else {
			direction = collision.groundNormal;
		}
		
		float velocity, acceleration;
		if(_swimmingUp) {
			velocity = waterMaxClimbVelocity;
			acceleration = waterClimbAcceleration;
		} else if(_diving) {
			velocity = -waterMaxDiveVelocity;
			acceleration = -waterDiveAcceleration;
		} else {
			velocity = -waterMaxFallVelocity;
			acceleration = _velocity.y > velocity ? -waterFallAcceleration : waterFallAcceleration;
		}
		
		Vector3 p0 = PointOnSwimPath(velocity, acceleration, 0.04f);
		Vector3 p1 = PointOnSwimPath(velocity, acceleration, 0.08f);
		Vector3 p2 = PointOnSwimPath(velocity, acceleration, 0.12f);
		_character.SetDirection(direction, p0, p1, p2, !collision.grounded);
	}
	
	/// <summary>
	/// Accelerates toward endVelocity, then holds it. With vy 0, swimming up and time 0.04, the
	/// time to reach speed is min(12/96, 0.04) = 0.04, giving y = 0.5*96*0.0016 = 0.0768 and x =
	/// 0.4. On ground or at a ceiling it moves along the ground normal instead.
	/// </summary>
	protected Vector3 PointOnSwimPath(float endVelocity, float acceleration, float time) {
		if(collision.grounded)
			return time * collision.groundNormal * moveSpeed;
		
		if(collision.ceiling)
			return time * collision.groundNormal * moveSpeed;
		
		float toVelocityTime = Mathf.Min(Mathf.Abs((endVelocity - _velocity.y) / acceleration), time);
		float toEndTime = Mathf.Max(time - toVelocityTime, 0.0f);
		
		if(_swimmingUp && toEndTime > 0.0f)
			return new Vector3(time * moveSpeed, _velocity.y * toVelocityTime + 0.5f * acceleration * toVelocityTime * toVelocityTime + waterMaxClimbVelocity * toEndTime + 0.5f * -waterFallAcceleration * toEndTime * toEndTime, 0.0f);
		else if(_diving && toEndTime > 0.0f && PlayerInput.inputState != InputState.PRESSINGDUCK)
			return new Vector3(time * moveSpeed, _velocity.y * toVelocityTime + 0.5f * acceleration * toVelocityTime * toVelocityTime + -waterMaxDiveVelocity * toEndTime + 0.5f * waterFallAcceleration * toEndTime * toEndTime, 0.0f);
		
		return new Vector3(time * moveSpeed, _velocity.y * toVelocityTime + 0.5f * acceleration * toVelocityTime * toVelocityTime + toEndTime * endVelocity, 0.0f);
	}
	
	/// <summary>
	/// The trail is given 0.3 when detached and the reference is dropped, so the next dive starts a
	/// new trail.
	/// </summary>
	protected void StopDiving() {
		_diving = false;
		if(_currentTrail != null) {
			_currentTrail.Detach(0.3f);
			_currentTrail = null;
		}
	}
	#endregion
}
