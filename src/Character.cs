/*
 * Drives a pooled character's animation state machine, its slope and swim posing, and its ragdoll
 * death and revival. The action methods (Run, Jump, Slide and the rest) all go through
 * SwitchState, which plays an entry clip and queues the state's loop clip. runSpeed and both
 * SetDirection overloads only pick clip variants or pose bones within the state already set. Kill
 * hands the bones to physics and records the body in a static corpse list, while Revive and OnFree
 * put the rigidbodies back to kinematic at the local positions captured in Awake. Awake must have
 * run before the corpse, revival or roll code, since it creates the shared list, the saved
 * positions and the roll spring.
 */
using UnityEngine;
using System.Collections;

public class Character : RecycleableObject
{
	public enum CharacterState
	{
		NONE,
		RUNNING,
		JUMPING,
		SLIDING,
		DOUBLE_JUMPING,
		DIVING,
		SWIMMING,
		WAITING
	}

	public const float FADE_DURATION = 0.15f;

	public const string RUN_0 = "Run_0";
	public const string RUN_1 = "Run_1";
	public const string RUN_2 = "Run_2";

	public const string WALK = "Walk";

	public const string STAND = "Stand";
	public const string CLIMB = "Climb";

	public const string JUMP = "Jump";
	public const string FALL = "Fall";

	public const string FALL_LAND = "Fall_Land";
	public const string HIT_HEAD = "Hit_Head";

	public const string SLIDE_START = "Slide_Start";
	public const string SLIDE = "Slide";
	public const string SLIDE_DOWN = "Slide_Down";
	public const string SLIDE_SLOW = "Slide_Slow";
	public const string SLIDE_STOP = "Slide_Stop";
	public const string SLIDE_UP = "Slide_Up";
	public const string SLIDE_END = "Slide_End";

	public const string DOUBLE_JUMP = "Double_Jump";

	public const string DIVE_START = "Dive_Start";
	public const string DIVE = "Dive";
	public const string DIVE_LAND = "Dive_Land";
	public const string DIVE_SLIDE = "Dive_Slide";

	public const string FALL_SWIM = "Fall_Swim";
	public const string SWIM = "Swim";
	public const string DIVE_SWIM = "Dive_Swim";
	public const string SWIM_DIVE = "Swim_Dive";
	public const string SWIM_JUMP = "Swim_Jump";

	public const string IDLE_NORMAL = "Idle_Normal";
	public const string IDLE_SHAKE = "Idle_Shake";
	public const string IDLE_LOOKING = "Idle_Look";
	public const string IDLE_CHECK = "Idle_Check";
	public const string IDLE_STAMP = "Idle_Stamp";
	public const string IDLE_WARMUP = "Idle_Warmup";

	public const string IDLE_RUN = "Idle_Run";

	public const string ARM_LANTERN = "Arm_Lantern";
	public const string ARM_LANTERN_CROUCHED = "Arm_Lantern_Crouched";

	/// <summary>
	/// Shared by every Character and created by the first Awake. Kill keeps at most two entries:
	/// with A and B listed, killing C frees A and leaves B, C.
	/// </summary>
	protected static GRList<Character> _corpses = null;
	
	/// <summary>
	/// Frees every recorded corpse back to its pool and empties the list; _corpses must already
	/// exist, so at least one Character must have woken.
	/// </summary>
	public static void RecycleAllCorpses()
	{
		for(int i = 0; i < _corpses.count; ++i)
			_corpses[i].Free();

		_corpses.Clear();
	}
	
	public Animation anim;
	public Transform spine0;
	public Transform spine1;
	public Transform spine2;
	public Transform shoulder;
	public GameObject playerLight;
	public Transform lightParent;
	public Rigidbody[] rigidbodies;
	public Collider[] colliders;
	public Mannequin outfitter;
	public GameObject shadow;
	public MagnetEffect magnetEffect;
	public PowerBeakEffect powerBeakEffect;

	/// <summary>
	/// Spine bend angles in degrees from the last posing SetDirection call, one per spine bone,
	/// kept so damping can limit how fast each bend falls.
	/// </summary>
	protected float _a0 = 0.0f;
	protected float _a1 = 0.0f;
	protected float _a2 = 0.0f;

	protected Vector3 _direction;
	/// <summary>
	/// Rest local position of each rigidbody, at the same index as rigidbodies; OnFree and Revive
	/// put the bones back here after a ragdoll.
	/// </summary>
	protected Vector3[] _positions;
	protected AnimationState _currentAnimState;
	protected CharacterState _state = CharacterState.NONE;
	/// <summary>
	/// Roll angle in radians about the travel direction, used by the posing SetDirection overload;
	/// SwimJump and steep swim dives kick it.
	/// </summary>
	protected Spring _spinSpring;

	public CharacterState state { get { return _state; } }

	/// <summary>
	/// Only acts on flat ground (direction y exactly zero) while running or sliding. Below 0.1 it
	/// picks the stand or slide-stop clip, below 0.75 walk or slow slide, and otherwise run or full
	/// slide, so 0.5 while running gives WALK. The IsPlaying checks keep repeated sets from
	/// restarting the fade.
	/// </summary>
	public float runSpeed
	{
		set
		{
			if(_direction.y != 0.0f) return;
			if(_state != CharacterState.RUNNING && _state != CharacterState.SLIDING) return;

			if(_state == CharacterState.RUNNING)
			{
				string anim;

				if(value < 0.1f)
					anim = Character.STAND;
				else if(value < 0.75f)
					anim = Character.WALK;
				else
					anim = Character.RUN_0;

				if(!this.anim.IsPlaying(anim)) this.anim.CrossFade(anim, Character.FADE_DURATION);
			}
			else if(_state == CharacterState.SLIDING)
			{
				string anim;

				if(value < 0.1f)
					anim = Character.SLIDE_STOP;
				else if(value < 0.75f)
					anim = Character.SLIDE_SLOW;
				else 
					anim = Character.SLIDE;

				if(!this.anim.IsPlaying(anim)) this.anim.CrossFade(anim, Character.FADE_DURATION);
			}
		}
	}

	public string characterName { get; protected set; }

	protected override void Awake()
	{
		base.Awake();

		_transform.forward = Vector3.right;
		
		// Taken before any ragdoll can move the bones, so these are the rest positions.
		_positions = new Vector3[rigidbodies.Length];
		for(int i = 0; i < rigidbodies.Length; ++i)
			_positions[i] = rigidbodies[i].transform.localPosition;

		if(_corpses == null)
			_corpses = new GRList<Character>(2);

		_spinSpring = new Spring(Mathf.PI / 10.0f, 0.9f, 0.0f, 0.0f, 0.0f);
		
		// The lantern arm clips affect only the shoulder hierarchy and sit on layer 2, above the
		// body clips, so the held lantern overrides just the arm.
		anim[ARM_LANTERN].AddMixingTransform(shoulder);
		anim[ARM_LANTERN].layer = 2;
		anim[ARM_LANTERN].weight = 1.0f;
		anim[ARM_LANTERN_CROUCHED].AddMixingTransform(shoulder);
		anim[ARM_LANTERN_CROUCHED].layer = 2;
		anim[ARM_LANTERN_CROUCHED].weight = 1.0f;
		
		playerLight.SetActive(false);
		shadow.SetActive(false);
	}

	/// <summary>
	/// Returns the ragdoll to kinematic, non-colliding bones at their rest positions with colliders
	/// off; destroyed (null) entries are skipped.
	/// </summary>
	public override void OnFree()
	{
		base.OnFree();

		for(int i = 0; i < rigidbodies.Length; ++i)
		{
			if(!rigidbodies[i]) continue;

			rigidbodies[i].isKinematic = true;
			rigidbodies[i].detectCollisions = false;
			rigidbodies[i].transform.localPosition = _positions[i];
		}

		for(int i = 0; i < colliders.Length; ++i)
		{
			if(!colliders[i]) continue;
			colliders[i].enabled = false;
		}
	}

	public void SetPosition(Vector3 p)
	{
		_transform.position = p;
	}

	/// <summary>
	/// While running, a slope steeper than 0.45 up switches to CLIMB, and dropping to 0.45 or less
	/// returns to RUN_0. Outside sliding the character snaps to its parent's origin facing +X.
	/// While sliding it faces along d and takes SLIDE_DOWN below -0.45, SLIDE_UP above 0.45, and
	/// SLIDE in between if an up or down clip is playing. A d.y of exactly ±0.45 leaves the clip
	/// unchanged.
	/// </summary>
	public void SetDirection(Vector3 d)
	{
		_direction = d;

		if(_state == CharacterState.RUNNING)
		{
			if(d.y > 0.45f && !anim.IsPlaying(Character.CLIMB))
				anim.CrossFade(Character.CLIMB, Character.FADE_DURATION);
			else if(d.y <= 0.45f && anim.IsPlaying(Character.CLIMB))
				anim.CrossFade(Character.RUN_0, Character.FADE_DURATION);
		}

		if(_state != CharacterState.SLIDING)
		{
			_transform.localPosition = Vector3.zero;
			_transform.forward = Vector3.right;
		}
		else
		{
			_transform.forward = d;

			if(d.y < 0.45f && d.y > -0.45f && (anim.IsPlaying(SLIDE_DOWN) || anim.IsPlaying(SLIDE_UP)))
			{
				anim.CrossFade(SLIDE, FADE_DURATION);
			}
			else if(d.y < -0.45f && !anim.IsPlaying(SLIDE_DOWN))
			{
				anim.CrossFade(SLIDE_DOWN, FADE_DURATION);
			}
			else if(d.y > 0.45f && !anim.IsPlaying(SLIDE_UP))
			{
				anim.CrossFade(SLIDE_UP, FADE_DURATION);
			}
		}
	}

	/// <summary>
	/// Used only while swimming or sliding; in any other state it just faces +X. It builds a frame
	/// whose forward is d0 and whose up is rolled by the spin spring, moves and rotates the
	/// character into that frame, then bends three spine bones toward the path points p0, p1 and p2
	/// as seen in it.
	/// </summary>
	public void SetDirection(Vector3 d0, Vector3 p0, Vector3 p1, Vector3 p2, bool damp)
	{
		if(_state != CharacterState.SWIMMING && _state != CharacterState.SLIDING)
		{
			transform.forward = Vector3.right;
			return;
		}

		_spinSpring.Update();
		// Only the upper side is wrapped: a roll of 3.5 rad becomes about -2.78.
		if(_spinSpring.val > Mathf.PI) _spinSpring.val -= 2.0f * Mathf.PI;

		// The columns are -Vector3.forward, Vector3.forward × d0 and d0, so this maps coordinates
		// in a d0-aligned basis to world space; it is inverted later to go the other way.
		Matrix4x4 inverse = new Matrix4x4();
		inverse.SetColumn(0, -Vector3.forward);
		inverse.SetColumn(1, Vector3.Cross(Vector3.forward, d0));
		inverse.SetColumn(2, d0);
		inverse.SetColumn(3, new Vector4(0.0f, 0.0f, 0.0f, 1.0f));

		Vector3 trans = inverse.MultiplyPoint(new Vector3(0.0f, 0.5f, 0.0f));
		// Rolls the basis's second axis by the spring angle; at zero roll tmp0 equals that axis.
		Vector3 tmp0 = inverse.MultiplyVector(new Vector3(Mathf.Sin(_spinSpring.val), Mathf.Cos(_spinSpring.val), 0.0f));
		
		Matrix4x4 mat = new Matrix4x4();
		mat.SetColumn(0, Vector3.Cross(tmp0, d0));
		mat.SetColumn(1, tmp0);
		mat.SetColumn(2, d0);
		mat.SetColumn(3, new Vector4(trans.x, trans.y, trans.z, 1.0f));
		
		Quaternion rotation = GRUtils.QuaternionFromMatrix(mat);

		// mat's translation is 0.5 along the unrolled up axis, and this subtracts 0.5 along the
		// rolled one. At zero roll the offset is therefore zero, and any roll swings the body
		// around a point half a unit up.
		_transform.localPosition = mat.MultiplyPoint(new Vector3(0.0f, -0.5f, 0.0f));
		_transform.rotation = rotation;
		
		inverse = inverse.inverse;
		p0 = inverse.MultiplyPoint(p0);
		p1 = inverse.MultiplyPoint(p1);
		p2 = inverse.MultiplyPoint(p2);
		// Each angle is the pitch in degrees of one segment in the local frame: origin to p0, p0
		// to p1, and p1 to p2.
		float a0 = Mathf.Asin(-p0.normalized.y) * Mathf.Rad2Deg;
		float a1 = Mathf.Asin(-(p1 - p0).normalized.y) * Mathf.Rad2Deg;
		float a2 = Mathf.Asin(-(p2 - p1).normalized.y) * Mathf.Rad2Deg;
		float maxAngle = 30.0f;
		
		// Damping caps how fast a bend may fall, at 180, 360 and 540 degrees per second; rises are
		// not limited. With _a1 at 20, deltaTime 0.02 and a raw value of -10, a1 becomes 12.8.
		if(damp)
		{
			a0 = Mathf.Max(a0, _a0 - 180.0f * Time.deltaTime);
			a1 = Mathf.Max(a1, _a1 - 360.0f * Time.deltaTime);
			a2 = Mathf.Max(a2, _a2 - 540.0f * Time.deltaTime);
		}

		_a0 = Mathf.Clamp(a0, -maxAngle, maxAngle);
		_a1 = Mathf.Clamp(a1, -maxAngle, maxAngle);
		_a2 = Mathf.Clamp(a2, -maxAngle, maxAngle);

		Vector3 axis = -mat.GetColumn(0);
		
		Quaternion q0 = Quaternion.AngleAxis(_a0, axis);
		Quaternion q1 = Quaternion.AngleAxis(_a1, axis);
		Quaternion q2 = Quaternion.AngleAxis(_a2, axis);
		
		// The bend multiplies onto whatever rotation the bones already hold, so a second call in
		// the same frame bends them again.
		spine0.rotation *= q0;
		spine1.rotation *= q1;
		spine2.rotation *= q2;

		// The int Random.Range(-2, 3) yields -2 to 2, so a steep dive kicks the roll by a multiple
		// of 4π between -8π and 8π, possibly zero.
		if(d0.y < -0.8f && !anim.IsPlaying(SWIM_DIVE))
		{
			anim.CrossFade(SWIM_DIVE, FADE_DURATION);
			_spinSpring.AddForce(4.0f * Mathf.PI * Random.Range(-2, 3));
		}
		else if(d0.y < 0.0f && !anim.IsPlaying(SWIM))
		{
			anim.CrossFade(SWIM, FADE_DURATION);
		}
	}

	/// <summary>
	/// All six action methods defer to SwitchState; force replays the entry even when already in
	/// that state.
	/// </summary>
	public void Run(bool force = false)
	{
		SwitchState(CharacterState.RUNNING, force);
	}

	public void Jump(bool force = false)
	{
		SwitchState(CharacterState.JUMPING, force);
	}

	public void Slide(bool force = false)
	{
		SwitchState(CharacterState.SLIDING, force);
	}

	public void DoubleJump(bool force = false)
	{
		SwitchState(CharacterState.DOUBLE_JUMPING, force);
	}

	public void Swim(bool force = false)
	{
		SwitchState(CharacterState.SWIMMING, force);
	}

	public void Dive(bool force = false)
	{
		SwitchState(CharacterState.DIVING, force);
	}

	/// <summary>
	/// Sets WAITING directly, bypassing SwitchState, so the lantern arm pose is not re-chosen.
	/// </summary>
	public void Stop()
	{
		_state = CharacterState.WAITING;
		anim.CrossFade(IDLE_NORMAL, FADE_DURATION);
	}

	/// <summary>
	/// Ignored while swimming; plays the hit once and queues FALL without changing _state.
	/// </summary>
	public void HitHead()
	{
		if(_state == CharacterState.SWIMMING) return;

		if(!anim.IsPlaying(HIT_HEAD))
		{
			anim.Play(HIT_HEAD, PlayMode.StopAll);
			anim.CrossFadeQueued(FALL, FADE_DURATION);
		}
	}

	/// <summary>
	/// Marks the state JUMPING, so a later Run takes the FALL_LAND landing path.
	/// </summary>
	public void Fall()
	{
		_state = CharacterState.JUMPING;
		anim.CrossFade(FALL, FADE_DURATION, PlayMode.StopAll);
	}

	/// <summary>
	/// Rewinds SWIM_JUMP so it replays from the start, then queues SWIM; the roll kick is a
	/// multiple of 2π between -4π and 4π.
	/// </summary>
	public void SwimJump()
	{
		anim[SWIM_JUMP].time = 0.0f;

		anim.Play(SWIM_JUMP, PlayMode.StopAll);
		anim.PlayQueued(SWIM);

		_spinSpring.AddForce(2.0f * Mathf.PI * Random.Range(-2, 3));
	}

	public void Control(Transform parent) 
	{
		_transform.parent = parent;
		_transform.localPosition = Vector3.zero;

		anim.Play(IDLE_WARMUP);
	}

	/// <summary>
	/// Only rigidbodies[0] is checked to tell whether the ragdoll is live. Removing itself from
	/// _corpses keeps a later Kill or RecycleAllCorpses from freeing this revived character.
	/// </summary>
	public void Revive(PenguinCustomizationBase outfit)
	{
		if(!rigidbodies[0].isKinematic)
		{
			for(int i = 0; i < rigidbodies.Length; ++i)
			{
				rigidbodies[i].isKinematic = true;
				rigidbodies[i].detectCollisions = false;
				rigidbodies[i].transform.localPosition = _positions[i];
			}

			for(int i = 0; i < colliders.Length; ++i)
				colliders[i].enabled = false;
		}

		outfitter.ResetJointPositions();

		_state = CharacterState.WAITING;
		anim.enabled = true;
		_corpses.Remove(this);
		_transform.forward = Vector3.right;
		characterName = outfit.name;
		outfitter.Outfit(outfit);
	}
	
	/// <summary>
	/// The int Random.Range(0, 4) gives 0 to 3, one value per idle. The clip starts somewhere in
	/// its first half, and IDLE_NORMAL is queued to follow once it completes.
	/// </summary>
	public void RandomIdle()
	{
		int ind = Random.Range(0, 4);
		string idle;

		switch(ind)
		{
			case 0: idle = IDLE_SHAKE;		break;
			case 1: idle = IDLE_LOOKING;	break;
			case 2: idle = IDLE_CHECK;		break;
			default: idle = IDLE_STAMP;		break;
		}

		anim[idle].normalizedTime = Random.Range(0.0f, 0.5f);
		anim.Play(idle, PlayMode.StopAll);
		anim.PlayQueued(IDLE_NORMAL, QueueMode.CompleteOthers, PlayMode.StopAll);
	}

	/// <summary>
	/// Disabling the Animation leaves the bones to physics, and the velocity change goes to the
	/// first rigidbody only. Before adding itself, it frees the oldest corpse if two are already
	/// listed.
	/// </summary>
	public void Kill(Vector3 velocity)
	{
		_transform.parent = null;

		for(int i = 0; i < rigidbodies.Length; ++i)
		{
			rigidbodies[i].isKinematic = false;
			rigidbodies[i].detectCollisions = true;
		}
		
		for(int i = 0; i < colliders.Length; ++i)
			colliders[i].enabled = true;

		anim.enabled = false;
		rigidbodies[0].AddForce(velocity, ForceMode.VelocityChange);

		if(_corpses.count > 1)
		{
			_corpses[0].Free();
			_corpses.RemoveAt(0);
		}

		_corpses.Add(this);

		magnetEffect.Hide(null);
		powerBeakEffect.Hide(null);
	}

	public void Walk(Vector3 start, Vector3 end, float speed, float delay, System.Action callback)
	{
		_transform.parent = null;
		_transform.position = start;

		anim.Play(Character.RUN_0);

		StartCoroutine(DoWalk(start, end, speed, delay, callback));
	}

	/// <summary>
	/// Hiding stops both lantern clips. Showing picks the crouched one while sliding or swimming,
	/// and StopSameLayer replaces only the other layer-2 clip.
	/// </summary>
	public void ShowLight(bool show)
	{
		playerLight.SetActive(show);

		if(!show)
		{
			anim.Stop(ARM_LANTERN);
			anim.Stop(ARM_LANTERN_CROUCHED);
		}
		else
		{
			bool crouched = _state == CharacterState.SLIDING || _state == CharacterState.SWIMMING;
			anim.Play(crouched ? ARM_LANTERN_CROUCHED : ARM_LANTERN, PlayMode.StopSameLayer);
		}
	}

	public void ToggleShadow(bool on)
	{
		shadow.SetActive(on);
	}

	/// <summary>
	/// Only turns effects on; a power-up that has ended is not hidden here.
	/// </summary>
	public void RefreshPowerups()
	{
		if(GameState.coinMagnet)
			magnetEffect.Show();;

		if(GameState.powerBeak)
			powerBeakEffect.Show();;
	}
	
	/// <summary>
	/// mult is speed over distance, so t runs from 1 to 0 in distance/speed seconds: 10 units at
	/// speed 5 takes 2 seconds of linear movement. The final snap to end covers the last partial
	/// step before Stop and the callback.
	/// </summary>
	protected IEnumerator DoWalk(Vector3 start, Vector3 end, float speed, float delay, System.Action callback)
	{
		yield return new WaitForSeconds(delay);

		float mult = speed / Vector3.Distance(start, end);

		for(float t = 1.0f; t >= 0.0f; t -= Time.deltaTime * mult)
		{
			float quadTime = 1.0f - t;
			_transform.position = Vector3.Lerp(start, end, quadTime);

			yield return 0;
		}

		_transform.position = end;
		Stop();

		if(callback != null)
			callback();
	}
	
	/// <summary>
	/// Unless force is set, switching to the current state does nothing. Each state either plays an
	/// entry clip that stops everything and queues its loop clip to start when the entry completes,
	/// or, when no entry applies, plays the loop at once. NONE and WAITING reach the default branch
	/// with an empty clip name.
	/// </summary>
	protected void SwitchState(CharacterState newState, bool force)
	{
		if(!force && newState == _state) return;

		bool queued = false;
		string animation;

		switch(newState)
		{
			case CharacterState.RUNNING:
			{
				// The landing clip depends on the previous state: FALL_LAND after either jump,
				// DIVE_LAND after a dive, SLIDE_END after sliding or swimming, and IDLE_RUN after
				// waiting.
				if(_state == CharacterState.JUMPING || _state == CharacterState.DOUBLE_JUMPING)
					anim.Play(FALL_LAND, PlayMode.StopAll);
				if(_state == CharacterState.DIVING)
					anim.Play(DIVE_LAND, PlayMode.StopAll);
				else if(_state == CharacterState.SLIDING || _state == CharacterState.SWIMMING)
					anim.Play(SLIDE_END, PlayMode.StopAll);
				else if(_state == CharacterState.WAITING)
					anim.Play(IDLE_RUN, PlayMode.StopAll);

				queued = true;
				animation = RUN_0;

				break;
			}

			case CharacterState.JUMPING:
			{
				anim.Play(JUMP, PlayMode.StopAll);
				queued = true;
				animation = FALL;

				break;
			}

			case CharacterState.SLIDING:
			{
				queued = true;

				// From a dive the slide starts with DIVE_SLIDE, and from anything but swimming
				// with SLIDE_START; from swimming nothing is queued and SLIDE plays at once.
				if(_state == CharacterState.DIVING)
					anim.Play(DIVE_SLIDE, PlayMode.StopAll);
				else if(_state != CharacterState.SWIMMING)
					anim.Play(SLIDE_START, PlayMode.StopAll);
				else
					queued = false;

				animation = SLIDE;

				break;
			}

			case CharacterState.DOUBLE_JUMPING:
			{
				anim.Play(DOUBLE_JUMP, PlayMode.StopAll);
				queued = true;
				animation = FALL;

				break;
			}

			case CharacterState.SWIMMING:
			{
				// From diving or sliding nothing is queued, so SWIM starts immediately.
				if(_state != CharacterState.DIVING && _state != CharacterState.SLIDING)
				{
					anim.Play(FALL_SWIM, PlayMode.StopAll);
					queued = true;
				}

				animation = SWIM;

				break;
			}

			case CharacterState.DIVING:
			{
				anim.Play(DIVE_START);
				
				queued = true;
				animation = DIVE;

				break;
			}

			default:
				animation = string.Empty;
				break;
		}
		
		if(queued)
			_currentAnimState = anim.CrossFadeQueued(animation, Character.FADE_DURATION, QueueMode.CompleteOthers, PlayMode.StopAll);
		else
		{
			anim.Play(animation, PlayMode.StopAll);
			_currentAnimState = anim[animation];
		}

		// Reads the old _state before it is overwritten below, swapping the lantern arm clip only
		// when moving into or out of a crouched state (sliding or swimming).
		if(playerLight.activeSelf)
		{
			bool wasCrouched = _state == CharacterState.SWIMMING || _state == CharacterState.SLIDING;
			bool isCrouched = newState == CharacterState.SWIMMING || newState == CharacterState.SLIDING;

			if(wasCrouched != isCrouched)
				anim.Play(isCrouched ? ARM_LANTERN_CROUCHED : ARM_LANTERN, PlayMode.StopSameLayer);
		}

		_state = newState;
	}
}
