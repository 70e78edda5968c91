/*
 * Moves and rotates a level object from a start pose to an end pose, or along a segment of a
 * SplinePath, over a window of level time. DeserializeData reads the pose, timing, easing options,
 * trigger and path indices, and sound settings. OnDeserialized then resolves the indices into
 * object references. Once triggered, LevelUpdate either drives the pose straight from level time
 * (no trigger, or a reusable one) or, for a single-use trigger, starts a one-off coroutine at the
 * start time. UpdateObject turns time into a 0–1 fraction through a step modifier, then ease or
 * gravity, then optional bounce. It does this separately for position and rotation.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 可激活物体（受控物体）
/// 定点移动，
/// </summary>
public class SwitchableObject : LevelUpdateable, ITriggerable
{
	/// <summary>
	/// 开始时间
	/// </summary>
	public float startTime
	{
		get { return _startTime; }
		// Keeps startTime at least 0.1 below endTime. For example, with endTime 6.5, setting 7
		// stores 6.4.
		set { _startTime = Mathf.Min(_endTime - 0.1f, value); }
	}

	/// <summary>
	/// 结束时间
	/// </summary>
	public float endTime
	{
		get { return _endTime; }
		// Keeps endTime at least 0.1 above startTime.
		set { _endTime = Mathf.Max(_startTime + 0.1f, value); }
	}

	/// <summary>
	/// （相对唯一）开始位置，spline存在
	/// </summary>
	public Vector3 startPosition
	{
		get { return _startPosition; }
		set
		{
			_startPosition = value;
			// Setting a position immediately repositions the object for the current level time.
			UpdateObject(GameState.time);
		}
	}

	/// <summary>
	/// 开始角度
	/// </summary>
	public float startRotation
	{
		get { return _startRotation; }
		set { _startRotation = value; }
	}

	/// <summary>
	/// （相对唯一）结束位置
	/// </summary>
	public Vector3 endPosition
	{
		get { return _endPosition; }
		set
		{
			_endPosition = value;
			UpdateObject(GameState.time);
		}
	}

	/// <summary>
	/// 结束角度
	/// </summary>
	public float endRotation
	{
		get { return _endRotation; }
		set { _endRotation = value; }
	}

	/// <summary>
	/// 运动类型
	/// </summary>
	public MoveType moveType
	{
		get { return _moveType; }
		set { _moveType = value; }
	}

	/// <summary>
	/// 移动设置
	/// </summary>
	public RotationModifier moveModifier
	{
		get { return _moveModifier; }
		set { _moveModifier = value; }
	}

	/// <summary>
	/// 旋转类型
	/// </summary>
	public RotationType rotationType
	{
		get { return _rotationType; }
		set { _rotationType = value; }
	}

	/// <summary>
	/// 旋转设置
	/// </summary>
	public RotationModifier rotationModifier
	{
		get { return _rotationModifier; }
		set { _rotationModifier = value; }
	}

	/// <summary>
	/// 数据版本号
	/// </summary>
	public override byte versionNumber
	{
		// Reports at least version 7, which is the first version whose data carries the two sound
		// bytes.
		get { return (byte) Mathf.Max(base.versionNumber, 7); }
	}

	/// <summary>
	/// 触发器
	/// </summary>
	public Trigger trigger;

	/// <summary>
	/// 路径
	/// </summary>
	public SplinePath path;

	/// <summary>
	/// 路径时间
	/// </summary>
	public float pathStartTime;

	/// <summary>
	/// 路径时间
	/// </summary>
	public float pathEndTime = 1f;

	#region  时间

	/// <summary>
	/// 开始时间
	/// </summary>
	[SerializeField, HideInInspector] protected float _startTime = 5.5f;

	/// <summary>
	/// 结束时间
	/// </summary>
	[HideInInspector, SerializeField] protected float _endTime = 6.5f;

	#endregion

	#region  位移

	/// <summary>
	/// 开始位置
	/// </summary>
	[HideInInspector, SerializeField] protected Vector3 _startPosition = new Vector3(-2.5f, 0f, 0f);

	/// <summary>
	/// 结束位置
	/// </summary>
	[SerializeField, HideInInspector] protected Vector3 _endPosition = new Vector3(2.5f, 0f, 0f);

	#endregion

	#region  角度

	/// <summary>
	/// 开始角度
	/// </summary>
	[SerializeField, HideInInspector] protected float _startRotation;

	/// <summary>
	/// 结束角度
	/// </summary>
	[HideInInspector, SerializeField] protected float _endRotation;

	#endregion

	#region  动作类型

	/// <summary>
	/// 动作类型
	/// </summary>
	[HideInInspector, SerializeField] protected MoveType _moveType;

	/// <summary>
	/// 移动设置
	/// </summary>
	[HideInInspector, SerializeField] protected RotationModifier _moveModifier;

	/// <summary>
	/// 旋转类型
	/// </summary>
	[HideInInspector, SerializeField] protected RotationType _rotationType;

	/// <summary>
	/// 旋转设置
	/// </summary>
	[SerializeField, HideInInspector] protected RotationModifier _rotationModifier;

	#endregion

	/// <summary>
	/// 开始声音
	/// </summary>
	public CameraShakeSound startSound;

	/// <summary>
	/// 结束声音
	/// </summary>
	public CameraShakeSound endSound;

	/// <summary>
	/// 开始旋转量
	/// </summary>
	protected Quaternion _startQuaternion;

	/// <summary>
	/// 结束旋转量
	/// </summary>
	protected Quaternion _endQuaternion;

	/// <summary>
	/// 触发索引
	/// </summary>
	protected int _triggerIndex;

	/// <summary>
	/// 路径索引
	/// </summary>
	protected int _pathIndex;

	/// <summary>
	/// 触发值
	/// </summary>
	protected bool _triggered;

	/// <summary>
	/// 是否激活
	/// </summary>
	protected bool _activated;


	/// <summary>
	/// 路径方向
	/// </summary>
	protected int _direction;

	/// <summary>
	/// 左边开始位置（关卡左边界处）
	/// </summary>
	protected float _levelStart;

	/// <summary>
	/// 开始声音
	/// </summary>
	protected bool _startSoundPlayed;

	/// <summary>
	/// 结束声音
	/// </summary>
	protected bool _endSoundPlayed;

	protected void Start()
	{
	}

	/// <summary>
	/// 关卡更新
	/// </summary>
	public override void LevelUpdate()
	{
		//未触发
		if (!_triggered)
		{
			// Until Trigger() has been called, the object keeps its current pose.
			return;
		}

		var time = GameState.time;

		//如果关卡开始时间超过检验关卡开始时间
		if (GameState.levelStart > _levelStart)
		{
			// When GameState.levelStart has passed the x recorded in _levelStart, time is advanced
			// by the level length plus 4 before it is compared with this object's window.
			time += GameState.levelLength + 4f;
		}

		//没有触发器或触发器可重复使用
		if (trigger == null || !trigger.singleUse)
		{
			//更新位置
			UpdateObject(time);

			//如果时间大于开始时间且开始声音没有播放
			if (time > _startTime && !_startSoundPlayed)
			{
				//开始声音
				_startSoundPlayed = true;
				// Each sound plays once as time crosses its threshold, guarded by its flag.
				PlaySound(startSound);
			}

			//如果时间大于结束时间且结束声音没有播放
			if (time > endTime && !_endSoundPlayed)
			{
				//结束声音已播放
				_endSoundPlayed = true;
				//结束声音
				PlaySound(endSound);
			}

			//小于开始时间，置开始声音没有播放
			if (time < _startTime)
			{
				// Moving back before a threshold re-arms that sound, so it plays again on the next
				// crossing.
				_startSoundPlayed = false;
			}

			//置结束声音没有播放
			if (time < _endTime)
			{
				_endSoundPlayed = false;
			}

			// Reusable or trigger-less objects always return here and never reach the coroutine
			// path.
			return;
		}

		//已执行
		if (_activated)
		{
			// A single-use object animates only once; _activated is cleared only in
			// OnDeserialized.
			return;
		}

		//大于开始时间处理
		if (time >= _startTime)
		{
			//置完成
			_activated = true;
			//执行动画
			StartCoroutine(AnimateTriggered());
		}
	}

	/// <summary>
	/// 触发
	/// </summary>
	public void Trigger()
	{
		// LevelUpdate does nothing for this object until this flag is set.
		_triggered = true;
	}

	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		//置触发没有执行
		_triggered = false;

		if (trigger != null && !trigger.singleUse)
		{
			// Time 0 falls at or before any non-negative _startTime, so this shows the start pose.
			// Single-use objects keep their pose, and their _activated flag is not cleared here.
			UpdateObject(0f);
		}

		//开始声音
		_startSoundPlayed = false;
		//结束声音
		_endSoundPlayed = false;
	}

	/// <summary>
	/// 序列化
	/// </summary>
	/// <param name="writer"></param>
	public override void SerializeData(BinaryWriter writer)
	{
		//基准位置
		transform.position = _startPosition;

		//序列化
		base.SerializeData(writer);

		//结束位置
		SerializeVector3(_endPosition, writer);

		// The field order from here on must match the reads in DeserializeData.
		writer.Write(_startRotation);
		writer.Write(_endRotation);
		//开始结束时间
		writer.Write(_startTime);
		writer.Write(_endTime);

		//序列化触发器
		SerializeObjectIndex(trigger, writer);

		writer.Write((byte) _moveType);

		writer.Write((byte) _moveModifier);

		writer.Write((byte) _rotationType);

		writer.Write((byte) _rotationModifier);

		//路径
		SerializeObjectIndex(path, writer);

		//如果路径存在，保存路线开始与结束时间
		if (path != null)
		{
			// Path times are written only when a path is set; the reader checks _pathIndex >= 0 to
			// stay aligned.
			writer.Write(pathStartTime);
			writer.Write(pathEndTime);
		}

		//开始结束声音
		writer.Write((byte) startSound);
		// Sound bytes are read back only when the version is above 6.
		writer.Write((byte) endSound);
	}

	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);

		// The start position has no field of its own. SerializeData moves the transform to it
		// before the base writes the position, so the base position read here is the start
		// position.
		_startPosition = _transform.position;

		// The end position is mapped through levelMatrix into level space.
		_endPosition = levelMatrix.MultiplyPoint(DeserializeVector3(reader));
		_startRotation = reader.ReadSingle();
		_endRotation = reader.ReadSingle();


		_startTime = reader.ReadSingle();
		_endTime = reader.ReadSingle();

		// Version 4 and older data holds an extra bool, which is read and discarded to keep the
		// reader aligned.
		if (version < 5)
		{
			//跳过旧版本字段
			reader.ReadBool();
		}

		_triggerIndex = DeserializeObjectIndex(reader);

		// Version 0 data has no easing bytes, so these fields keep their current values.
		if (version > 0)
		{
			_moveType = (MoveType) reader.ReadByte();
			_moveModifier = (RotationModifier) reader.ReadByte();
			_rotationType = (RotationType) reader.ReadByte();
			_rotationModifier = (RotationModifier) reader.ReadByte();
		}

		if (version > 2)
		{
			_pathIndex = DeserializeObjectIndex(reader);
		}
		else
		{
			// Data older than version 3 has no path index. -1 means no path, and the path-time
			// read below is skipped.
			_pathIndex = -1;
		}

		if (_pathIndex >= 0)
		{
			pathStartTime = reader.ReadSingle();
			pathEndTime = reader.ReadSingle();
		}

		//声音
		if (version > 6)
		{
			startSound = (CameraShakeSound) reader.ReadByte();
			endSound = (CameraShakeSound) reader.ReadByte();
		}
		else
		{
			startSound = CameraShakeSound.NONE;
			endSound = CameraShakeSound.NONE;
		}

		//开始旋转角度，设定旋转方向
		_startQuaternion = Quaternion.AngleAxis(_startRotation * levelMatrix.m00, Vector3.forward);

		//结束旋转角度，设定旋转方向
		_endQuaternion = Quaternion.AngleAxis(_endRotation * levelMatrix.m00, Vector3.forward);

		//关卡变换矩阵x轴作为方向
		_direction = (int) levelMatrix.m00;

		//关卡左边的x轴距离
		_levelStart = levelMatrix.MultiplyPoint(new Vector3(-GameState.levelWidth * 0.5f + 1f, 0, 0)).x;
	}

	/// <summary>
	/// 加载完成
	/// </summary>
	/// <param name="objects"></param>
	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);

		//初始化触发器
		if (_triggerIndex >= 0)
		{
			// The saved index is looked up in the loaded object list. The object registers with
			// its trigger and waits to be triggered.
			trigger = objects[_triggerIndex] as Trigger;
			trigger.AddObject(this);
			_triggered = false;
		}
		else
		{
			trigger = null;
			// With no trigger, the object starts as triggered, so LevelUpdate drives it at once.
			_triggered = true;
		}

		//初始化路线
		if (_pathIndex >= 0)
		{
			path = objects[_pathIndex] as SplinePath;
		}
		else
		{
			path = null;
		}

		//初始化旋转
		_transform.rotation = _startQuaternion;
		//置未激活
		_activated = false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// <param name="time"></param>
	protected void UpdateObject(float time)
	{
		//计算时间粒度，在开始与结束时间之间，移动

		//在开始值
		if (time <= _startTime)
		{
			//如果没有路线
			if (path == null)
			{
				// At or before the start time the start pose is used, or the path point at
				// pathStartTime when a path is set.
				_transform.position = _startPosition;
			}
			else
			{
				//移动到路线开始位置
				_transform.position = path.PointAtTime(pathStartTime);
			}

			//开始旋转
			_transform.rotation = _startQuaternion;

			return;
		}

		//在结束时间
		if (time >= _endTime)
		{
			//如果没有路线
			if (path == null)
			{
				//结束位置
				_transform.position = _endPosition;
			}
			else
			{
				//移动到路线结束位置
				_transform.position = path.PointAtTime(pathEndTime);
			}

			//结束旋转
			_transform.rotation = _endQuaternion;

			return;
		}

		//计算出时间点的位置
		float nTime;

		// First the raw time becomes a fraction of the window. With window 5.5–6.5 and time 6.0,
		// NormalTime gives 0.5.
		switch (_moveModifier)
		{
			case RotationModifier.STEP:
				nTime = StepTime(time);
				break;

			case RotationModifier.STEPHALF:
				nTime = StepHalfTime(time);
				break;

			case RotationModifier.STEPBOUNCE:
				nTime = StepBounceTime(time);
				break;

			case RotationModifier.STEPBOUNCEHALF:
				nTime = StepBounceHalfTime(time);
				break;

			default:
				nTime = NormalTime(time);
				break;
		}

		//运动类型
		switch (_moveType)
		{
			case MoveType.EASE:
				// Only EASE and GRAVITY reshape the fraction; any other move type leaves it
				// linear.
				nTime = EaseTime(nTime);
				break;

			case MoveType.GRAVITY:
				nTime = GravityTime(nTime);
				break;
		}

		//停顿（弹跳）
		if (_moveModifier == RotationModifier.BOUNCE)
		{
			// BOUNCE has no case in the switch above, so it starts from NormalTime and is then
			// bent by AddBounce.
			nTime = AddBounce(nTime);
		}

		//如果没有路线
		if (path == null)
		{
			//移动到
			var dPosition = _endPosition - _startPosition;
			// The interpolation is not clamped. AddBounce can return values above 1, so the object
			// overshoots the end position before settling.
			_transform.position = _startPosition + dPosition * nTime;
		}
		else
		{
			//路线
			_transform.position = path.PointAtTime(Mathf.Lerp(pathStartTime, pathEndTime, nTime));
		}

		//计算旋转量
		switch (_rotationModifier)
		{
			// Rotation repeats the same pipeline from the raw time, using its own modifier and
			// type. The resulting angle is negated when _direction is negative, to match the
			// quaternions built during deserialization.
			case RotationModifier.STEP:
				nTime = StepTime(time);
				break;

			case RotationModifier.STEPHALF:
				nTime = StepHalfTime(time);
				break;

			case RotationModifier.STEPBOUNCE:
				nTime = StepBounceTime(time);
				break;

			case RotationModifier.STEPBOUNCEHALF:
				nTime = StepBounceHalfTime(time);
				break;

			default:
				nTime = NormalTime(time);
				break;
		}

		//旋转类型
		switch (_rotationType)
		{
			case RotationType.EASE:
				nTime = EaseTime(nTime);
				break;

			case RotationType.GRAVITY:
				nTime = GravityTime(nTime);
				break;
		}

		//处理变化量
		if (_rotationModifier == RotationModifier.BOUNCE)
		{
			nTime = AddBounce(nTime);
		}

		//旋转量
		var deltaTime = _endRotation - _startRotation;
		//设置旋转量
		var rotation = _startRotation + deltaTime * nTime;
		//重新设定旋转量
		_transform.rotation = Quaternion.AngleAxis(_direction < 0 ? -rotation : rotation, Vector3.forward);
	}

	/// <summary>
	/// 激活动画
	/// </summary>
	/// <returns></returns>
	protected IEnumerator AnimateTriggered()
	{
		//关卡时间
		float time = GameState.time;
		//关卡运行速度
		float timeScale = Player.calculatedMoveSpeed / 10f;

		//开始声音
		_startSoundPlayed = true;
		// The coroutine starts at the current level time, which is already at or past _startTime,
		// so the start sound plays right away.
		PlaySound(startSound);

		// Time advances at Player.calculatedMoveSpeed / 10 times real time. A speed of 10 runs in
		// real time, and 20 runs twice as fast.
		while (time < endTime)
		{
			//更新
			UpdateObject(time);

			//通过时间流速控制位移速度
			time += timeScale * Time.deltaTime;

			// Yields once per frame.
			yield return 0;
		}

		//如果路线不存在，结束位置
		if (path == null)
		{
			// The last UpdateObject call used a time below endTime, so the end pose is set
			// explicitly here.
			_transform.position = _endPosition;
		}
		else
		{
			//设置位置为结束位置
			_transform.position = path.PointAtTime(pathEndTime);
		}

		//结束旋转角度
		_transform.rotation = _endQuaternion;

		//播放结束声音
		_endSoundPlayed = true;
		PlaySound(endSound);
	}

	/// <summary>
	/// 计算缓入缓出时间点
	/// </summary>
	/// <param name="nTime"></param>
	/// <returns></returns>
	protected float EaseTime(float nTime)
	{
		float returnTime;

		if (nTime < 0.5f)
		{
			//第一段动画缓入到0.5秒（减速运动）
			nTime *= 2f;
			// First half is a quadratic ease-in. For example, 0.25 becomes 0.5 after doubling and
			// returns 0.125.
			returnTime = nTime * nTime * 0.5f;
		}
		else
		{
			//第二段动画（加速运动）
			//缓出到1秒时刚好完成
			nTime = (nTime - 0.5f) * 2f;
			// Second half is a mirrored ease-out. For example, 0.75 gives n = 0.5 and returns 0.5
			// + 0.375 = 0.875.
			returnTime = 0.5f + -nTime * (nTime - 2f) * 0.5f;
		}

		return returnTime;
	}

	/// <summary>
	/// 计算重力影响时间
	/// </summary>
	/// <param name="nTime"></param>
	/// <returns></returns>
	protected float GravityTime(float nTime)
	{
		float returnTime;
		// Rising motion uses a cubic ease-out, so 0.5 gives 0.875. Otherwise a cubic ease-in is
		// used, so 0.5 gives 0.125. The test uses positions even when this shapes rotation.
		if (_endPosition.y > _startPosition.y)
		{
			returnTime = nTime - 1f;
			returnTime = returnTime * returnTime * returnTime + 1f;
		}
		else
		{
			returnTime = nTime * nTime * nTime;
		}

		return returnTime;
	}

	/// <summary>
	/// 计算时间粒度
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	protected float NormalTime(float time)
	{
		float duration = _endTime - _startTime;
		// Linear fraction of the window. The property setters keep the duration at 0.1 or more.
		return (time - _startTime) / duration;
	}

	/// <summary>
	///  时间平滑度增加
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	protected float StepTime(float time)
	{
		// Moves in half-unit steps: it holds for the first three quarters of each step and moves
		// in the last quarter. For example, time 5.9 gives 11.8, floor 11, fraction 0.8, which
		// yields (11 + 0.2) * 0.5 = 5.6 and then (5.6 − 5.5) / 1 = 0.1 for window 5.5–6.5.
		float stepTime = Mathf.Floor(time * 2f);
		float returnTime = time * 2f - stepTime;

		if (returnTime > 0.75f)
		{
			returnTime = (stepTime + (returnTime - 0.75f) * 4f) * 0.5f;
		}
		else
		{
			returnTime = stepTime * 0.5f;
		}

		float duration = _endTime - _startTime;

		return (returnTime - _startTime) / duration;
	}

	/// <summary>
	/// 计算时间点
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	protected float StepHalfTime(float time)
	{
		// Same as StepTime but with quarter-unit steps.
		float stepTime = Mathf.Floor(time * 4f);
		float returnTime = time * 4f - stepTime;
		if (returnTime > 0.75f)
		{
			returnTime = (stepTime + (returnTime - 0.75f) * 4f) * 0.25f;
		}
		else
		{
			returnTime = stepTime * 0.25f;
		}

		float duration = _endTime - _startTime;

		return (returnTime - _startTime) / duration;
	}

	/// <summary>
	/// 弹跳时间计算
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	protected float StepBounceTime(float time)
	{
		// Holds for the first half of each half-unit step, then runs the bounce curve over the
		// second half.
		float stepTime = Mathf.Floor(time * 2f);
		float returnTime = time * 2f - stepTime;

		if (returnTime > 0.5f)
		{
			returnTime = (stepTime + AddBounce((returnTime - 0.5f) * 2f)) * 0.5f;
		}
		else
		{
			returnTime = stepTime * 0.5f;
		}

		float duration = _endTime - _startTime;

		return (returnTime - _startTime) / duration;
	}

	/// <summary>
	/// 弹跳时间计算
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	protected float StepBounceHalfTime(float time)
	{
		// Quarter-unit version of StepBounceTime.
		float stepTime = Mathf.Floor(time * 4f);
		float returnTime = time * 4f - stepTime;

		if (returnTime > 0.5f)
		{
			returnTime = (stepTime + AddBounce((returnTime - 0.5f) * 2f)) * 0.25f;
		}
		else
		{
			returnTime = stepTime * 0.25f;
		}

		float duration = _endTime - _startTime;

		return (returnTime - _startTime) / duration;
	}

	/// <summary>
	/// 计算回弹
	/// </summary>
	/// <param name="t"></param>
	/// <param name="multiplier"></param>
	/// <returns></returns>
	protected float AddBounce(float t, float multiplier = 1)
	{
		// Two chained cubic Bezier curves. The first reshapes t with control values 0, 0.15, 0.1,
		// 1. The second maps that result with 0, high, up, 1, so 0 maps to 0 and 1 maps to 1. An
		// intermediate 0.5 gives 0.6375 + 0.3 + 0.125 = 1.0625, which is the overshoot.
		float high = 1.7f * multiplier;
		float up = 0.8f / multiplier;

		float OneMinusT = 1 - t;
		float tT = t * t;
		float oneMinusTSquared = OneMinusT * OneMinusT;

		float tTT = tT * t;
		float oneMinusTCubed = oneMinusTSquared * OneMinusT;

		float curve = oneMinusTCubed * 0.0f;
		curve += 3 * oneMinusTSquared * t * 0.15f;
		curve += 3 * OneMinusT * tT * 0.1f;
		curve += tTT * 1.0f;

		OneMinusT = 1 - curve;
		tT = curve * curve;
		oneMinusTSquared = OneMinusT * OneMinusT;

		tTT = tT * curve;
		float uv = oneMinusTCubed * 0.0f;
		uv += 3 * oneMinusTSquared * curve * high;
		uv += 3 * OneMinusT * tT * up;
		uv += tTT * 1.0f;

		return uv;
	}


	/// <summary>
	/// 播放声音
	/// </summary>
	/// <param name="sound"></param>
	protected void PlaySound(CameraShakeSound sound)
	{
		// NONE and any value without a case play nothing.
		switch (sound)
		{
			case CameraShakeSound.IMPACT:
				SFXManager.PlaySound("impact", false, 0f, 0f);
				break;

			case CameraShakeSound.RUMBLE:
				SFXManager.PlaySound("rumble", false, 0f, 0f);
				break;

			case CameraShakeSound.TRAP:
				SFXManager.PlaySound("trap", false, 0f, 0f);
				break;
		}
	}
}
