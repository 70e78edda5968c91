/*
 * Moves a level object along a list of waypoints, each of which walks, jumps or falls to the next.
 * SerializedPathMoverPoint is the editable form kept on the PathMover: its start times chain
 * outward from the center point, and snapping a point reshapes its neighbours in turn. Structify
 * turns it into the runtime PathMoverPoint struct, which is what DeserializeData reads from level
 * data and which computes positions between two points. At runtime PathMover stays idle until
 * OnLevelStarted, and also until Trigger is called when OnDeserialized linked a trigger;
 * LevelUpdate then places the object each frame, or runs a one-shot coroutine for single-use
 * triggers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Editable waypoint that reads its neighbours through _parent.serializedPoints at its own _index,
/// so list order and _index must agree for timing and snapping to be right.
/// </summary>
[Serializable]
public class SerializedPathMoverPoint
{

	public SerializedPathMoverPoint(PathMover parent, PathMoverPointAction a, int index)
	{
		_parent = parent;
		_index  = index;
		_action = a;
	}

	/// <summary>
	/// Rebuilds an editable point from runtime data and derives a speed from the gap to the next
	/// point. Example with parent speed 5: x from 2 to 6, start times 1 and 2, delay 0 gives 4 / 1
	/// = 4, so the override is on; a result of 5 leaves it off. The last point has no successor and
	/// keeps the parent speed.
	/// </summary>
	public SerializedPathMoverPoint(PathMover parent, GRList<PathMoverPoint> points, int index)
	{
		_parent = parent;
		_index  = index;

		_action   = points[_index].action;
		_position = points[_index].position;
		delay     = points[_index].delay;

		if(_index >= points.count - 1)
		{
			_overrideMoveSpeed = false;
			return;
		}

		// Signed for JUMP and FALL, matching SnapPosition, which places the next point at this x
		// minus airtime times speed; WALK uses the magnitude.
		float nPositionDiff = _position.x - points[_index + 1].position.x;
		if(_action == PathMoverPointAction.WALK) nPositionDiff = Mathf.Abs(nPositionDiff);
		float time = points[_index + 1].startTime - points[_index].startTime - delay;
		// A walk with no time to the next point would divide by zero, so the next point is pushed
		// 1 unit right and 1/moveSpeed later; the element is a struct, so it has to be written
		// back. With parent speed 5 and two points at the same x, the difference becomes 1 and the
		// time 0.2, giving exactly 5.
		if(_action == PathMoverPointAction.WALK && time == 0.0f)
		{
			float timeDiff = 1.0f / _parent.moveSpeed;
			var npoint = points[_index + 1];
			npoint.position.x += 1.0f;
			npoint.startTime += timeDiff;
			points[_index + 1] = npoint;
			++nPositionDiff;
			time += timeDiff;
		}
		_moveSpeed = nPositionDiff / time;

		if(Mathf.Approximately(_moveSpeed, _parent.moveSpeed))
			_overrideMoveSpeed = false;
		else _overrideMoveSpeed = true;
	}

	#region properties

	public PathMoverPointAction action { get { return _action; } set { SetAction(value); } }

	/// <summary>
	/// Toggling the override changes the speed that snapping uses, so the point is re-snapped at
	/// once.
	/// </summary>
	public bool overrideMoveSpeed
	{
		get { return _overrideMoveSpeed; }
		set
		{
			_overrideMoveSpeed = value;
			SnapPosition(false);
		}
	}

	public float moveSpeed
	{
		// _moveSpeed keeps its value while the override is off, so turning it back on restores the
		// earlier speed.
		get { return _overrideMoveSpeed ? _moveSpeed : _parent.moveSpeed; }
		set { SetMoveSpeed(value); }
	}

	public Vector3 position { get { return _position; } }
	public int index { set { _index = value; } }
	/// <summary>
	/// Computed on every read, never stored. The center point is anchored to its x: with no
	/// LevelEditorAttachment the half width is 60, so x 0 gives 6 minus delay. Points after the
	/// center start where the previous one ends and points before it end where the next one starts,
	/// so each read recurses toward the center.
	/// </summary>
	public float startTime
	{
		get
		{
			if(_index == _parent.centerPointIndex)
			{
				LevelEditorAttachment att = _parent.transform.parent.GetComponent<LevelEditorAttachment>();
				float halfWidth = (att == null) ? 60.0f : att.levelWidth_Half;
				return ((position.x + halfWidth) / 10.0f) - delay;
			}
			if(_index > _parent.centerPointIndex)
			{
				return _parent.serializedPoints[_index - 1].endTime;
			}
			else
			{
				return _parent.serializedPoints[_index + 1].startTime - duration;
			}
		}
	}
	public float endTime { get { return startTime + duration; } }
	/// <summary>
	/// Travel time to the next point plus this point's delay; NONE contributes only the delay.
	/// </summary>
	public float duration
	{
		get
		{
			float ret = 0.0f;
			switch(action)
			{
				case PathMoverPointAction.WALK: ret = WalkDuration(); break;
				case PathMoverPointAction.JUMP: ret = JumpDuration(); break;
				case PathMoverPointAction.FALL: ret = FallDuration(); break;
			}
			return ret + delay;
		}
	}

	#endregion

	/// <summary>
	/// Converts to the runtime struct, baking in the computed start time.
	/// </summary>
	public PathMoverPoint Structify()
	{
		return new PathMoverPoint(action, startTime, delay, _position);
	}

	public void SetPosition(Vector3 pos, bool snap)
	{
		_position = pos;
		SnapPosition(snap);
	}

	public void Shift(Vector3 amount)
	{
		_position += amount;
	}

	/// <summary>
	/// The center point never moves. A point after the center is fitted to the previous point's
	/// action, and a point before it is fitted to its own action toward the next point. The
	/// adjustment then passes to the next neighbour outward, so an edit ripples away from the
	/// center.
	/// </summary>
	public void SnapPosition(bool snap)
	{
		if(_index == _parent.centerPointIndex) return;

		if(snap)
		{
			// Rounds to the nearest half unit, so 1.3 becomes 1.5.
			_position.x = Mathf.Round(_position.x * 2.0f) * 0.5f;
			_position.y = Mathf.Round(_position.y * 2.0f) * 0.5f;
		}

		if(_index > _parent.centerPointIndex)
		{
			var point = _parent.serializedPoints[_index - 1];
			switch(point.action)
			{
				case PathMoverPointAction.WALK:
				{
					_position = VectorUtils.EnforceDistance(_position, point.position, 0.5f);
				}
				break;
				case PathMoverPointAction.JUMP:
				{
					// A jump lands at least half a unit above where it starts, and x is set so the
					// horizontal travel equals the airtime times the previous point's speed.
					_position.y = Mathf.Max(_position.y, point.position.y + 0.5f);
					_position.x = point.position.x - (this.VerticalDuration(point.position) * point.moveSpeed);
				}
				break;
				case PathMoverPointAction.FALL:
				{
					// A fall lands at least half a unit below where it starts.
					_position.y = Mathf.Min(_position.y, point.position.y - 0.5f);
					_position.x = point.position.x - (this.VerticalDuration(point.position) * point.moveSpeed);
				}
				break;
			}
			if(_index < _parent.serializedPoints.Count - 1)
				_parent.serializedPoints[_index + 1].SnapPosition(false);
		}
		else
		{
			var nextPoint = _parent.serializedPoints[_index + 1];
			switch(action)
			{
				case PathMoverPointAction.WALK:
				{
					_position = VectorUtils.EnforceDistance(_position, nextPoint.position, 0.5f);
				}
				break;
				case PathMoverPointAction.JUMP:
				{
					// Seen from the other side: this point jumps to nextPoint, so it must sit at
					// least half a unit below it, and x is derived from this point's own speed.
					_position.y = Mathf.Min(_position.y, nextPoint.position.y - 0.5f);
					_position.x = nextPoint.position.x + (this.VerticalDuration(nextPoint.position) * moveSpeed);
				}
				break;
				case PathMoverPointAction.FALL:
				{
					_position.y = Mathf.Max(_position.y, nextPoint.position.y + 0.5f);
					_position.x = nextPoint.position.x + (this.VerticalDuration(nextPoint.position) * moveSpeed);
				}
				break;
			}
			if(_index > 0)
				_parent.serializedPoints[_index - 1].SnapPosition(false);
		}
	}

	public void Draw()
	{
		// Green marks the center point and red any other; the fill repeats that colour at 25%
		// alpha.
		Gizmos.color = _index == _parent.centerPointIndex ? Color.green : Color.red;
		Gizmos.DrawWireSphere(_position, 0.5f);
		Gizmos.color = new Color(Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, 0.25f);
		Gizmos.DrawSphere(_position, 0.5f);
		if(_action == PathMoverPointAction.NONE) return;

		// The vertex buffer is created on first use and refilled on every draw, since neighbouring
		// points may have moved.
		if(_displayPath == null) CreateDisplayPath();
		UpdateDrawPath();

		iTween.DrawPath(_displayPath, Color.red);
	}

	protected float WalkDuration()
	{
		var point = _parent.serializedPoints[_index + 1];
		float xDelta = Mathf.Abs(point.position.x - _position.x);
		// Magnitudes keep the time positive when the speed is negative.
		return xDelta / Mathf.Abs(moveSpeed);
	}
	protected float JumpDuration()
	{
		var point = _parent.serializedPoints[_index + 1];
		return VerticalDuration(point.position);
	}
	protected float FallDuration()
	{
		var point = _parent.serializedPoints[_index + 1];
		return VerticalDuration(point.position);
	}

	/// <summary>
	/// The display buffer size depends on whether the speed is zero, so it is rebuilt only when the
	/// speed moves to or from zero; this point and its previous neighbour are then re-snapped.
	/// </summary>
	protected void SetMoveSpeed(float speed)
	{
		if(speed == _moveSpeed) return;

		var oldSpeed = _moveSpeed;
		_moveSpeed = speed;

		if(oldSpeed == 0.0f || _moveSpeed == 0.0f)
			CreateDisplayPath();

		SnapPosition(false);
		if(_index > 0)
			_parent.serializedPoints[_index - 1].SnapPosition(false);
	}

	protected void SetAction(PathMoverPointAction a)
	{
		if(_action == a) return;

		_action = a;
		CreateDisplayPath();
	}

	/// <summary>
	/// Time to fall freely through the height between this point and pos: v = sqrt(2gh), t = v / g.
	/// With h = 2 and g = 9.81, v is about 6.26 and t about 0.64 s.
	/// </summary>
	protected float VerticalDuration(Vector3 pos)
	{
		float height = Mathf.Abs(position.y - pos.y);
		float velocity = Mathf.Sqrt(2.0f * -Physics.gravity.y * height);
		return velocity / -Physics.gravity.y;
	}

	/// <summary>
	/// Height of a ballistic arc after covering distance horizontally at this point's speed,
	/// starting with the given upward velocity.
	/// </summary>
	protected float VerticalPosition(float distance, float velocity)
	{
		float time = Mathf.Abs(distance / moveSpeed);
		return velocity * time - 0.5f * -Physics.gravity.y * time * time;
	}

	/// <summary>
	/// Two vertices draw a straight walk line; five sample a jump or fall arc.
	/// </summary>
	protected void CreateDisplayPath()
	{
		if(_action == PathMoverPointAction.WALK || moveSpeed == 0.0f)
			_displayPath = new Vector3[2];
		else _displayPath = new Vector3[5];
	}

	protected void UpdateDrawPath()
	{
		if(_action == PathMoverPointAction.NONE) return;
		if(_index == _parent.serializedPoints.Count - 1) return;

		Vector3 nextPoint = _parent.serializedPoints[_index + 1].position;
		_displayPath[0] = _position;
		_displayPath[_displayPath.Length - 1] = nextPoint;
		if(_displayPath.Length == 2) return;

		// With five vertices the three inner ones sit at quarter steps of the x gap; a fall starts
		// with zero vertical velocity, so its arc only descends.
		float xDistPerUnit = (nextPoint.x - _position.x) / (_displayPath.Length - 1);
		float height = Mathf.Abs(nextPoint.y - _position.y);
		float vel = (_action == PathMoverPointAction.JUMP) ? Mathf.Sqrt(2.0f * -Physics.gravity.y * height) : 0.0f;
		for(int z = 1; z < _displayPath.Length - 1; z++)
		{
			float xPos = xDistPerUnit * z;
			_displayPath[z].x = _position.x + xPos;
			_displayPath[z].y = _position.y + VerticalPosition(xPos, vel);
		}
	}

	[SerializeField][HideInInspector] protected PathMoverPointAction _action;
	[SerializeField][HideInInspector] protected bool _overrideMoveSpeed;
	[SerializeField][HideInInspector] protected float _moveSpeed;

	[SerializeField][HideInInspector] protected PathMover _parent;
	[SerializeField][HideInInspector] protected Vector3 _position;
	/// <summary>
	/// Pause at this point before moving on; counted into duration and subtracted from the center
	/// point's start time.
	/// </summary>
	public float delay;
	[SerializeField][HideInInspector] protected int _index;

	/// <summary>
	/// Gizmo vertex buffer, not serialized; sized by CreateDisplayPath.
	/// </summary>
	protected Vector3[] _displayPath;

}

/// <summary>
/// Runtime waypoint in level space, read and written in the order action byte, start time, delay,
/// position.
/// </summary>
public struct PathMoverPoint
{
	public PathMoverPointAction action;
	public float                startTime;
	public float                delay;
	public Vector3              position;

	private float _verticalVelocity;

	public PathMoverPoint(ByteReader reader, Matrix4x4 levelMatrix)
	{
		action             = (PathMoverPointAction) reader.ReadByte();
		startTime          = reader.ReadSingle();
		delay              = reader.ReadSingle();
		position           = levelMatrix.MultiplyPoint(SaveableObject.DeserializeVector3(reader));
		// -1 marks the launch velocity as not yet computed; JumpPosition and FallPosition fill it
		// on first use.
		_verticalVelocity  = -1.0f;
	}
	public PathMoverPoint(PathMoverPointAction action, float startTime, float delay, Vector3 position)
	{
		this.action        = action;
		this.startTime     = startTime;
		this.delay         = delay;
		this.position      = position;
		_verticalVelocity  = -1.0f;
	}

	public void WriteData(System.IO.BinaryWriter writer)
	{
		writer.Write((byte) this.action);
		writer.Write(this.startTime);
		writer.Write(this.delay);
		SaveableObject.SerializeVector3(this.position, writer);
	}

	/// <summary>
	/// Before start plus delay the point waits where it is. Example: start 2, delay 0.5, next start
	/// 4.5 and time 3.5 give relativeTime 1, span 2 and nTime 0.5.
	/// </summary>
	public Vector3 CalculatePosition(PathMoverPoint next, float time)
	{
		float sTime = startTime + delay;
		if(time < sTime)
			return position;

		float eTime       = next.startTime - sTime;
		float relativeTime = time - sTime;
		float nTime       = relativeTime / eTime;
		// A zero span at its own start time gives 0 / 0; that case is treated as the segment's
		// start.
		if(Single.IsNaN(nTime))
			nTime = 0.0f;

		switch(action)
		{
			case PathMoverPointAction.WALK:
				return WalkPosition(next.position, nTime);
			case PathMoverPointAction.JUMP:
				return JumpPosition(next.position, nTime, relativeTime);
			case PathMoverPointAction.FALL:
				return FallPosition(next.position, nTime, relativeTime);
		}

		return position;
	}

	private Vector3 WalkPosition(Vector3 next, float nTime)
	{
		return Vector3.Lerp(position, next, nTime);
	}

	private Vector3 JumpPosition(Vector3 next, float nTime, float relativeTime)
	{
		// The launch speed peaks exactly at the height difference; y then follows v t − ½ g t²
		// from the start height while x moves linearly.
		if(_verticalVelocity < 0.0f)
			_verticalVelocity = Mathf.Sqrt(2.0f * -Physics.gravity.y * Mathf.Abs(next.y - position.y));

		Vector3 ret;
		ret.x = Mathf.Lerp(position.x, next.x, nTime);
		ret.y = position.y + ((_verticalVelocity * relativeTime) - (0.5f * -Physics.gravity.y * relativeTime * relativeTime));
		ret.z = 0.0f;

		return ret;
	}
	private Vector3 FallPosition(Vector3 next, float nTime, float relativeTime)
	{
		// Falls start from rest, so only the gravity term lowers y.
		if(_verticalVelocity < 0.0f)
			_verticalVelocity = 0.0f;

		Vector3 ret;
		ret.x = Mathf.Lerp(position.x, next.x, nTime);
		ret.y = position.y - ((_verticalVelocity * relativeTime) + (0.5f * -Physics.gravity.y * relativeTime * relativeTime));
		ret.z = 0.0f;

		return ret;
	}
}

public class PathMover : LevelUpdateable, ITriggerable
{

	public PathMover()
	{
	}

	/// <summary>
	/// Never reports below 3, the first version whose data carries a trigger index.
	/// </summary>
	public override byte versionNumber
	{
		get
		{
			return (byte)(Mathf.Max((int)base.versionNumber, 3));
		}
	}

	#region properties

	public float moveSpeed { get { return _moveSpeed; } }
	public List<SerializedPathMoverPoint> serializedPoints { get { return _serializedPoints; } }
	public int centerPointIndex { get { return _centerPointIndex; } }
	public SerializedPathMoverPoint centerPoint { get { return _serializedPoints[_centerPointIndex]; } }

	#endregion

	/// <summary>
	/// The point count is a single byte, so at most 255 points are read.
	/// </summary>
	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);

		_moveSpeed       = reader.ReadSingle();
		_centerPointIndex = (int)reader.ReadByte();
		byte count       = reader.ReadByte();

		if(_points == null)
			_points = new GRList<PathMoverPoint>(count);
		else _points.Clear();
		for(int i = 0; i < count; i++)
		{
			_points.Add(new PathMoverPoint(reader, levelMatrix));
		}

		_currentPointIndex = 0;
		// Time -1.5 is clamped by CalculatePosition to the first point whenever that point starts
		// later; _waiting then holds the mover until OnLevelStarted.
		transform.position = CalculatePosition(-1.5f);

		_waiting = true;

		// Older data has no trigger index, and -1 means the mover is not triggered.
		if(version > 2)
		{
			_triggerIndex = SaveableObject.DeserializeObjectIndex(reader);
		}
		else _triggerIndex = -1;

		// Level-space x of a spot one unit inside the left edge of the level, compared in
		// LevelUpdate with GameState.levelStart.
		_levelStart        = levelMatrix.MultiplyPoint(new Vector3(-GameState.levelWidth * 0.5f + 1.0f, 0.0f, 0.0f)).x;
	}

	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);

		// With a trigger the mover waits for Trigger(); without one it moves as soon as the level
		// starts.
		if(_triggerIndex >= 0)
		{
			this.trigger = objects[_triggerIndex] as Trigger;
			this.trigger.AddObject(this);
			_triggered = false;
		}
		else
		{
			this.trigger = null;
			_triggered   = true;
		}

		_activated = false;
	}

	public override void OnLevelStarted(int startIndex)
	{
		base.OnLevelStarted(startIndex);

		_waiting = false;
	}

	public override void LevelUpdate()
	{
		if(_waiting || !_triggered) return;

		float time = GameState.time;
		// When the level start lies beyond this mover's left edge, the lookup time is shifted by
		// the level length plus 4.
		if(GameState.levelStart > _levelStart) time += GameState.levelLength + 4.0f;

		// A missing or reusable trigger follows the clock every frame; a single-use trigger
		// instead starts one coroutine, guarded by _activated, once GameState.time reaches the
		// first start time.
		if(trigger == null || !trigger.singleUse)
		{
			transform.position = CalculatePosition(time);
		}
		else
		{
			if(_activated) return;
			if(GameState.time >= _points[0].startTime)
			{
				_activated = true;
				StartCoroutine(AnimateTriggered());
			}
		}
	}

	/// <summary>
	/// Keeps one subscriber, replacing any earlier one, and reports the current segment at once:
	/// its action, its delay and whether it heads right. The NONE check short-circuits, so the next
	/// point is not read for a NONE point.
	/// </summary>
	public void Subscribe(Action<PathMoverPointAction, float, bool> s)
	{
		_subscriber = s;
		if(_points == null || _points.count == 0) return;
		if(_subscriber != null)
			_subscriber(_points[_currentPointIndex].action, _points[_currentPointIndex].delay, (_points[_currentPointIndex].action != PathMoverPointAction.NONE && _points[_currentPointIndex + 1].position.x > _points[_currentPointIndex].position.x));
	}

	public void Trigger()
	{
		_triggered = true;
	}

	/// <summary>
	/// The trigger check uses Unity's object truth test; single-use movers are not moved back.
	/// </summary>
	public void Reset()
	{
		_triggered = false;
		if(trigger && !trigger.singleUse)
		{
			transform.position = CalculatePosition(0.0f);
		}
	}

	/// <summary>
	/// Clamping before the first and after the last start time keeps both loops inside the list.
	/// The cached _currentPointIndex is stepped until points[i].startTime &lt;= time &lt;
	/// points[i+1].startTime, so consecutive frames usually move it by zero or one. Example with
	/// start times 0, 2 and 5 and index 0: time 3 steps once, to index 1.
	/// </summary>
	protected Vector3 CalculatePosition(float time)
	{
		if(_points.count == 0) return transform.position;
		if(time < _points[0].startTime) return _points[0].position;
		if(time >= _points[_points.count - 1].startTime) return _points[_points.count - 1].position;

		int onPoint = _currentPointIndex;
		while(time < _points[_currentPointIndex].startTime)       _currentPointIndex--;
		while(time >= _points[_currentPointIndex + 1].startTime)  _currentPointIndex++;

		// The subscriber hears only segment changes.
		if(onPoint != _currentPointIndex && _subscriber != null)
		{
			_subscriber(_points[_currentPointIndex].action, _points[_currentPointIndex].delay, (_points[_currentPointIndex].action != PathMoverPointAction.NONE && _points[_currentPointIndex + 1].position.x > _points[_currentPointIndex].position.x));
		}

		return _points[_currentPointIndex].CalculatePosition(_points[_currentPointIndex + 1], time);
	}

	/// <summary>
	/// Runs its own clock from the current game time, scaled by the player's speed over 10 as read
	/// at the start, until the last start time; yield return 0 waits one frame.
	/// </summary>
	protected IEnumerator AnimateTriggered()
	{
		float time                    = GameState.time;
		float timeScale               = Player.calculatedMoveSpeed / 10.0f;
		while(time < _points[_points.count - 1].startTime)
		{
			transform.position = CalculatePosition(time);
			time += timeScale * Time.deltaTime;
			yield return 0;
		}
	}

	[SerializeField][HideInInspector] protected List<SerializedPathMoverPoint> _serializedPoints;
	[SerializeField][HideInInspector] protected int _centerPointIndex;

	/// <summary>
	/// Runtime points filled by DeserializeData, separate from the editable list above.
	/// </summary>
	protected GRList<PathMoverPoint> _points;
	/// <summary>
	/// Segment cache shared by CalculatePosition and Subscribe.
	/// </summary>
	protected int _currentPointIndex;
	public Trigger trigger;
	protected Action<PathMoverPointAction, float, bool> _subscriber;
	protected bool _waiting;
	protected int _triggerIndex;
	protected bool _triggered;
	protected bool _activated;

	protected float _levelStart;

	/// <summary>
	/// Default speed for points that don't override it.
	/// </summary>
	[SerializeField][HideInInspector] protected float _moveSpeed = 5.0f;

}
