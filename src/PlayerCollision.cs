/**
 * Player collider calculations because the floor is curvy.
 * Not quite 100% accurate yet because the raycasts
 * miss the curve.
 * You know what? Enjoy the skipping.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
	//Constants
	public const float stepHeight = 1.25f;
	public const float standingHeight = 1.8f;
	public const float duckingHeight = 1f;
	public const float capsuleLength = 1f;
	public const float standingRadius = 0.45f;
	public const float duckingRadius = 0.25f;
	public const float castBuffer = 0.1f;
	
	//movement vars
	public LayerMask platformMask;
	public LayerMask platformKillMask;
	public Player player;
	public bool debugGrounded;
	
	//state vars
	public bool onJumpPad { get; protected set; }
	public bool grounded { get; protected set; }
	public bool ceiling { get; protected set; }
	public float height
	{
		get
		{
            return (player.state==PlayerState.DUCKING || player.underwater ? duckingHeight : standingHeight);
		}
	}
	public Vector3 groundNormal { get; protected set; }
	public Vector3 moveDirection { get; protected set; }
	public Collider floorCollider { get; protected set; }
	public float verticalFloorSpeed { get; protected set; }
	public float adjustedMoveSpeed { get; protected set; }
	public EnemyAnalyticType killer { get; protected set; }
	public Vector3 killPoint { get; protected set; }
	protected float _floor = float.NegativeInfinity;
	public float floor
	{
		get
		{
			return this._floor;
		}
	}
	protected Transform _transform;
	protected Rigidbody _rigidbody;
	protected Vector3 _lastAttachedPosition;
	
	//debug
	public Vector3 debugP0;
	public Vector3 debugP1;
	protected Bounds debugBounds;

	protected void Awake()
	{
        //quickly cache components
		this._transform = transform;
		this._rigidbody = rigidbody;

        //player defaults
		groundNormal = Vector3.right;
		adjustedMoveSpeed = 1f;
	}
	
	/**
	 * Moves the player in the move direction.
	 * @param The distance of the movement.
	 */
	public bool Move(Vector3 move)
	{
        //log some defaults about the current state of the player
		onJumpPad = false;
		bool f_grounded = grounded;
		Vector3 previous = _transform.position;
		Vector3 intended = move;
		
		//correct the movement speed if on a platform that is moving faster than the player
		adjustedMoveSpeed = 1f;
		if(floorCollider!=null)
		{
			Vector3 change = floorCollider.bounds.center - _lastAttachedPosition;
			// The floor's vertical shift is added to both intended and previous, so riding a lift
			// does not count as the player's own movement in moveDirection.
			intended.y += change.y;
			previous.y += change.y;
			if(Time.deltaTime>0)
			{
				// Converts the platform's horizontal drift into a speed factor. Example: drift 0.1
				// over 0.02s is 5 units/s; with calculatedMoveSpeed 10 the factor is 1 - 0.5 =
				// 0.5. A platform moving backwards gives a factor above 1.
				adjustedMoveSpeed = 1f - (change.x / Time.deltaTime) / Player.calculatedMoveSpeed;
				verticalFloorSpeed = change.y / Time.deltaTime;
			}
		}
		else
		{
			verticalFloorSpeed = 0f;
		}

		Vector3 next = _transform.position+intended;
        // MoveOnFloor receives the raw move and the platform-adjusted move. It rebuilds the
        // position from _transform.position, so the value assigned just above is overwritten.
        next = MoveOnFloor(move, intended); //move the raycasts forward the movement distance and correct it for the platform the player should be on
        next = CheckCeiling(next); //check if the player is colliding with a ceiling and correct it

        //check if the player has left the ground this frame
		if(!grounded && f_grounded && debugGrounded)
		{
			Debug.Break();
			Debug.Log(move.y);
		}

        //check if the player collides with something deadly at the new position
		if(CheckPlatformsAtPosition(next))
		{
			return false;
		}

        moveDirection = (next-previous).normalized; //movement direction this frame
		_transform.position = next; //move the player
		return true;
	}

	/**
	 * Sets the lowest elevation of the floor.
	 * @param The elevation the player is allowed to fall.
	 */
	public void SetFloor(float floor)
	{
		this._floor = floor;
	}
	
	/**
	 * Clears out the current floor the player was standing on.
	 */
	public void ClearFloor()
	{
		floorCollider = null;
	}
	
	/**
	 * Sets the floor to the last ground collider by casting a ray below the player.
	 * Also moves the player along the floor.
	 */
	protected Vector3 MoveOnFloor(Vector3 intendedMove, Vector3 move)
	{
		Vector3 posNext = _transform.position + move;
		floorCollider = null;
        groundNormal = Vector3.right; //general states
		float playerHeight = this.height;

        //if is below headed out of bounds then magically spawn the player up to the floor height
		if(posNext.y <= this._floor)
		{
			// At the floor limit, floorCollider stays null and the slope is left at its default.
			posNext.y = this._floor;
			grounded = true;
			return posNext;
		}

        //if the player is already on the ground then faux adjust the delta in amount to cast up another collider to avoid missing again
		Vector3 posNextStatic = new Vector3(
			posNext.x,	//next x scalar to move sideways
			(move.y > 0f ? posNext.y : _transform.position.y), //if going up calculate for that, otherwise use the current y
			posNext.z); //next z scalar -> should always be 0 for every frame that uses this function

		//create two raycasts to usually find slightly different values that we can use to calculate the angle between the the two
		Ray rayLeft = new Ray(posNextStatic + new Vector3(-0.49f, playerHeight, 0f), Vector3.down); //cast from the left of a player downwards
		RaycastHit hitLeft;
		// The cast starts playerHeight above the feet and reaches 0.75 below them. While falling,
		// the fall distance is added so fast drops cannot tunnel through thin floors.
		bool cLeft = Physics.Raycast(rayLeft, out hitLeft, playerHeight + 0.75f - (move.y > 0 ? 0 : move.y), platformMask | (1 << 16)); //layer mask is PLATFORMS and ENEMIES
		Ray rayRight = new Ray(posNextStatic + new Vector3(0.49f, playerHeight, 0f), Vector3.down); //cast from the right of the player downwards
		RaycastHit hitRight;
		bool cRight = Physics.Raycast(rayRight, out hitRight, playerHeight + 0.75f - (move.y > 0 ? 0 : move.y), platformMask | (1 << 16)); //layer mask is PLATFORMS and ENEMIES

        //the height that the player's boot and the floor should be at
		float snapUpDistance = (intendedMove.y > 0 || !grounded) ? playerHeight + 0.02f : playerHeight + 0.15f;
		// Subtracting a negative move.y lengthens the snap range by the distance fallen this
		// frame.
		snapUpDistance -= (move.y > 0 ? 0 : move.y);

		debugP0 = hitLeft.point;
		debugP1 = hitRight.point;

        //check if we're standing on top of a destructible platform
		if (player.state == PlayerState.DIVING)
		{
			// Clearing the hit makes a diving player pass through the broken platform instead of
			// landing on it.
			if (cLeft && hitLeft.collider.gameObject.layer == 12) //check the layer mask is DESTRUCTIBLES
			{ //we're breaking a platform, change the bool so to trigger the code below and add momentum
                cLeft = false;
				DestructibleObject shard = hitLeft.collider.GetComponent<DestructibleObject>();
                player.BreakPlatform(shard);
			}
			if (cRight && hitRight.collider.gameObject.layer == 12) //check the layer mask is DESTRUCTIBLES
			{ //we're breaking a platform, change the bool so to trigger the code below and add momentum
                cRight = false;
				DestructibleObject shard = hitRight.collider.GetComponent<DestructibleObject>();
                player.BreakPlatform(shard);
			}
		}

        //check if we're standing next to an enemy on the left
		Collider lastLeft = null;
		if(cLeft && hitLeft.collider.gameObject.layer == 16 && hitLeft.distance<snapUpDistance)
		{
			cLeft = false;
			if(move.y<0) //if falling move down to hit the enemy or kill them
			{
				// A stomp only counts when the player's feet are above the enemy's hit point less
				// 0.5, so touching an enemy from below or the side is not a stomp.
				if(_transform.position.y > hitLeft.point.y - 0.5f &&
				   player.HitEnemy(hitLeft.collider, true))
				{
					lastLeft = hitLeft.collider;
					posNext.y = hitLeft.point.y; //spawn the player on top of the enemy
				}
			}
		}
		
        //check if we're standing next to an enemy on the right
		if(cRight && hitRight.collider.gameObject.layer == 16 && hitRight.distance<snapUpDistance)
		{
			cRight = false;
			if(move.y<0) //if falling move down to hit the enemy or kill them
			{
				if(_transform.position.y > hitRight.point.y - 0.5f &&
				   lastLeft!=hitRight.collider && //make sure the left collider wasn't the same
				   player.HitEnemy(hitRight.collider, true))
				{
					posNext.y = hitRight.point.y;
				}
			}
		}
		
		grounded = true; //anti-gravity is now on (grounded)
		
        //if there are no raycasts hits then the player is no longer grounded because
        //then it has to be a gap in the floor they are currently standing on the edge of
		if(!cLeft || hitLeft.distance>snapUpDistance)
		{
			if(!cRight || hitRight.distance>snapUpDistance)
			{
				grounded = false;
			}
		}
		
        //step up: check if we are on a "step" where the one raycast might not find it, but the other would. this uses a step height to set the player down at that point not in the middle at the height the player was on before
		if(cLeft)
		{
			// Both rays found ground and the right one is higher and flat. While rising, the
			// player is treated as airborne, so the jump is not cancelled by the step.
			if(hitRight.normal.y>0.9f)
			{
				if(hitRight.point.y>hitLeft.point.y && move.y>0)
				{
					grounded = false;
				}
			}
		}

        //if no raycasts hit something, there is a gap in the level the player is standing over
		if(!cRight || hitRight.distance>snapUpDistance)
		{
			if(hitLeft.normal.y<0.9f || hitLeft.point.y>hitRight.point.y)
			{
				if(move.y>0)
				{
					grounded = false;
				}
			}
		}
		
		float snappedY = posNext.y;

        //if the player is physically standing on something calculate the angle between each raycast to 
        //find the angle of the floor, player is animated so that they will look like they are walking on
        //inclines or downhill hills
		if(cLeft && cRight)
		{
			// The slope comes from the line between the two hit points, not the surface normal.
			// That gives a smooth incline across seams.
			groundNormal = Vector3.Normalize(hitRight.point-hitLeft.point);
			float offGround = posNext.x - hitLeft.point.x;
			// Extrapolates the floor height at the player's x. Example: left hit at (0,0), normal
			// (0.894,0.447), player at x 0.49 gives a snapped y of about 0.245.
			snappedY = hitLeft.point.y + offGround/groundNormal.x*groundNormal.y;

            //we're still grounded, lets set the floor collider used in the next frame to raycast against
			if(grounded)
			{
				floorCollider = hitRight.collider;
				onJumpPad = hitLeft.collider.gameObject.layer==11 || //check layer is JUMPPADS
					hitRight.collider.gameObject.layer==11;
			}
		}
		else if(cLeft) //is going down hill or in a valley
		{
			// Rotates the surface normal a quarter turn clockwise into a tangent, so groundNormal
			// always points along the floor toward +x.
			groundNormal = new Vector3(hitLeft.normal.y, -hitLeft.normal.x, 0f);
			float offGround = posNext.x - hitLeft.point.x;
			snappedY = hitLeft.point.y + offGround/groundNormal.x*groundNormal.y;

            //we're still grounded, lets set the floor collider used in the next frame to raycast against
			if(grounded)
			{
				floorCollider = hitLeft.collider;
				onJumpPad = hitLeft.collider.gameObject.layer==11;
			}
		}
		else if(cRight) //is going up hill or on a cliff
		{
			groundNormal = new Vector3(hitRight.normal.y, -hitRight.normal.x, 0f);
			float offGround = posNext.x - hitRight.point.x;
			snappedY = hitRight.point.y + offGround/groundNormal.x*groundNormal.y;

            //we're still grounded, lets set the floor collider used in the next frame to raycast against
			if(grounded)
			{
				floorCollider = hitRight.collider;
				onJumpPad = hitRight.collider.gameObject.layer==11;
			}
		}

        //apply the changes made by the above if/else conditions because everything above
        //is only setting up values
		if(!grounded)
		{
            //if the player is in the air use the y from the vertical movement code from Player.cs
			posNext.y = Mathf.Max(posNext.y, snappedY);
		}
		else
		{
            //if they player is attached to the ground use the height of the ground
            //that the player should be standing on top of
			_lastAttachedPosition = floorCollider.bounds.center;
			posNext.y = snappedY;
		}
		
		return posNext;
	}
	
	/**
	 * Checks if the player is colliding with anything above them (i.e: a platform to break)
	 * @param The position to check for ceiling placement.
	 */
	protected Vector3 CheckCeiling(Vector3 pos)
	{
		this.ceiling = false;

        //if the player is ducking or underwater only a shorter distance above them is checked
		float playerHeight = (player.state==PlayerState.DUCKING || player.underwater ? duckingHeight : 1.99f);

        //cast from the left and right of a player to make sure that they aren't going to collide
        //and that there isnt a gap between non-breakable platforms
		Ray rayLeft = new Ray(pos + new Vector3(-0.49f, 0f, 0f), Vector3.up);
		Ray rayRight = new Ray(pos + new Vector3(0.49f, 0f, 0f), Vector3.up);
		RaycastHit hitLeft, hitRight;
		bool cLeft = Physics.Raycast(rayLeft, out hitLeft, playerHeight, platformMask | (1 << 16)); //layer mask is PLATFORMS and ENEMIES
		bool cRight = Physics.Raycast(rayRight, out hitRight, playerHeight, platformMask | (1 << 16)); //layer mask is PLATFORMS and ENEMIES

        //check if we're bumping our heads against an enemy on the left
		if(cLeft && hitLeft.collider.gameObject.layer == 16)
		{
			cLeft = false;
			if(GameState.powerBeak)
			{
				player.HitEnemy(hitLeft.collider, false);
			}
		}

        //check if we're bumping our heads against an enemy on the right
		if(cRight && hitRight.collider.gameObject.layer == 16)
		{
			cRight = false;
			if(GameState.powerBeak)
			{
				player.HitEnemy(hitRight.collider, false);
			}
		}
		
        //if a raycast hit then set the ceiling in the next frame below what we were bumping our head against
		if(cLeft && hitLeft.distance>playerHeight*0.5f)
		{
			// The head is placed exactly playerHeight below the ceiling. Min keeps the lower of
			// the two ray limits.
			pos.y = Mathf.Min(pos.y, hitLeft.point.y-playerHeight);
			ceiling = true;
		}
		if(cRight && hitRight.distance>playerHeight*0.5f)
		{
			pos.y = Mathf.Min(pos.y, hitRight.point.y-playerHeight);
			ceiling = true;
		}
		
		return pos;
	}
	
	/**
	 * Checks if the player's hitbox has collided with anything, mainly used
	 * for hitting enemies.
	 * @param The position to cast the capsules.
	 */
	protected bool CheckPlatformsAtPosition(Vector3 pos)
	{
        //setup positions and rotations of where we're
        //going to cast our shadow (hitbox) of the player
		Vector3 a, b;
		float r;
		Matrix4x4 mat = new Matrix4x4();
		Bounds box; //the bounds of the entire player in terms of a box
		float sphereRadius;

        //if player is ducking or underwater then calculate the bounds differently from standing up or jumping
		if(player.state==PlayerState.DUCKING || player.underwater)
		{
			// A ducking hitbox is turned to lie along the slope. Column 1 is groundNormal rotated
			// 90 degrees, which makes it the surface-up axis.
			mat.SetColumn(0, groundNormal);
			mat.SetColumn(1, new Vector3(-groundNormal.y, groundNormal.x, 0f));
			mat.SetColumn(2, Vector3.forward);
			mat.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
			float up = duckingRadius;
			a = new Vector3(-up, 0.5f, 0f);
			b = new Vector3(up, 0.5f, 0f);
			r = duckingRadius; 
			box = new Bounds(pos + new Vector3(0f,0.5f,0f), new Vector3(0.9f,0.9f,1f));
			sphereRadius = 0.5f;
		}
		else
		{
			mat.SetColumn(0, Vector3.right);
			mat.SetColumn(1, Vector3.up);
			mat.SetColumn(2, Vector3.forward);
			mat.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
			// The standing capsule segment spans y 0.85 to 0.95, so with radius 0.45 it covers
			// roughly 0.4 to 1.4 above the feet.
			float up = 0.45f - 0.4f;
			a = new Vector3(0f, 0.9f-up, 0f);
			b = new Vector3(0f, 0.9f+up, 0f);
			r = standingRadius;
			box = new Bounds(pos + new Vector3(0f,1f,0f), new Vector3(0.8f,1.6f,1f));
			sphereRadius = 1f;
		}

		a = mat.MultiplyPoint(a);
		b = mat.MultiplyPoint(b);

		debugBounds = box;

        //check whether the walls are going to kill the player or not
		if( Physics.CheckCapsule(a, b, r, platformKillMask.value))
		{
			//Analytics + StopTrying
			killPoint = box.center;
			killer = EnemyAnalyticType.WALL;
			return true;
		}

        int boxCastMask = 4292864; //layer mask is OBSTACLES, layer 15, ENEMIES and ENEMYPROJECTILES

        //check if anything is going to hit the player right where they currently are
		if(Physics.CheckSphere(box.center, sphereRadius, boxCastMask))
		{
			Collider[] cols = Physics.OverlapSphere(box.center, sphereRadius, boxCastMask);
			for (int i = 0; i < cols.Length; i++)
			{
                //skip colliders whose bounds don't touch the player
				if (!box.Intersects(cols[i].bounds))
				{
					continue;
                }
                //with the power beak, enemies the player can hit don't kill them
				if(GameState.powerBeak && cols[i].gameObject.layer == 16 && player.HitEnemy(cols[i], false))
				{
					continue;
				}

				//Analytics + StopTrying
                //check if the player is going to hit an enemy or an obstacle, update analytics
				killPoint = cols[i].ClosestPointOnBounds(box.center);
				if(cols[i].gameObject.layer == 16) //check layer mask is ENEMY
				{
					killer = EnemyAnalyticType.ENEMY;
					return true;
				}
				if(cols[i].gameObject.layer == 22) //check layer mask is ENEMYPROJECTILE
				{
					killer = EnemyAnalyticType.ENEMY;
					return true;
				}
				if(cols[i].gameObject.layer == 8) //check layer mask is OBSTACLES
				{
					killer = EnemyAnalyticType.OBSTACLE;
					return true;
				}

                //if the player hit a destructible item then decide what to do
				DestructibleObject shard = cols[i].GetComponent<DestructibleObject>();
				if (shard)
				{
                    //a dive breakable platform blocks the player
					if(shard.type==DestructibleType.DIVEBREAKABLE)
					{
						return true;
					}
                    //if the shard is a exit door then check if the player is
                    //able to open even if it's locked (uses stored keys)
					if(shard.type==DestructibleType.EXIT && !ProgressKeeper.UseKey())
					{
						return true;
                    }
                    //if the shard is damaging the player drops some coins
					if(shard.type==DestructibleType.DAMAGING)
					{
						player.DropCoins();
					}

                    //destroy the shard the player just hit
					shard.Destroy(_transform.position, Vector3.right);
				}
			}
		}

		return false;
	}
}
