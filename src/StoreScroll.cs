using UnityEngine;

/// <summary>
/// 商城背景图滑动
/// </summary>
public class StoreScroll : MonoBehaviour
{
	/// <summary>
	/// 左边界
	/// </summary>
	public Vector3 leftBound;

	/// <summary>
	/// 右边界
	/// </summary>
	public Vector3 rightBound;

	/// <summary>
	/// 相机
	/// </summary>
	public Camera storeCamera;

	/// <summary>
	/// 滑动定时器（完成后停止滑动）
	/// </summary>
	protected ScrollTimer _timer;

	/// <summary>
	/// 摄像机位置
	/// </summary>
	protected Transform _cameraTransform;

	/// <summary>
	/// 输入位置
	/// </summary>
	protected Vector3 _inputPosition;

	/// <summary>
	/// 输入点位移
	/// </summary>
	protected Vector3 _inputDelta;

	/// <summary>
	/// 输入速度
	/// </summary>
	protected Vector3 _inputVelocity;

	/// <summary>
	/// 弹簧动画，控制滑动量
	/// </summary>
	protected ScrollSpring _spring;

	/// <summary>
	/// 是否按下
	/// </summary>
	protected bool _pressed;

	/// <summary>
	/// collider
	/// </summary>
	protected Collider _collider;

	/// <summary>
	/// 初始化
	/// </summary>
	private void Awake()
	{
		//摄像机位置
		_cameraTransform = storeCamera.transform;
		//collider
		_collider = collider;
		//定时器
		_timer = new ScrollTimer(1f);
		//弹簧动画
		_spring = new ScrollSpring(10f);
		//初始化在左边界
		_cameraTransform.position = leftBound;
	}

	/// <summary>
	/// 延后刷新
	/// </summary>
	private void LateUpdate()
	{
		//是否按下
		if (!_pressed)
		{
			//未按下
			UpdateUnTouched();
		}
		else
		{
			//按下
			UpdateTouched();
		}
	}

	/// <summary>
	/// 按下处理
	/// </summary>
	protected void UpdateTouched()
	{
		//当前触碰位置
		Vector3 currentInputPosition = GetInputPosition();
		//视口超出边界的量
		Vector3 boundsOverlap = BoundsOverlap();
		//触点移动位置量
		Vector3 movePosition = _inputPosition - currentInputPosition;
		// Only horizontal scrolling is allowed, so vertical finger movement is dropped.
		movePosition.y = 0f;

		//X向（横向位移）
		Vector3 movePosition2 = movePosition;

		//超出边界时减缓移动
		if (boundsOverlap.x != 0f)
		{
			//横向触点移动点
			movePosition2.x *= 0.25f;
		}

		//不处理y，不处理向移动量
		movePosition2.y = 0f;
		movePosition2.z = 0f;

		//处理差量
		_inputPosition += movePosition2 - movePosition;

		//差量位置
		_inputDelta += movePosition2;

		//计算出滑动速度
		_inputVelocity = movePosition2 / Time.deltaTime;

		//摄影机按照滑动方向移动
		_cameraTransform.position += movePosition2;
	}

	/// <summary>
	/// 未按下
	/// </summary>
	protected void UpdateUnTouched()
	{
		//摄影机视口中心点的射线
		Ray ray = storeCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		//射线碰撞信息
		RaycastHit hitInfo;
		//发射射线，与collider碰撞，碰撞距离为1000
		_collider.Raycast(ray, out hitInfo, 1000f);

		//视口超出边界的量
		Vector3 boundsOverlap = BoundsOverlap();


		Vector3 point = hitInfo.point;

		//如果计时没有完成
		if (!_timer.finished)
		{
			_timer.Update();
			//更新当前时间点的位置
			point.x = _timer.position;

			//超出边界
			if (boundsOverlap.x != 0f)
			{
				//弹簧动画（更新位置）
				_spring.Start(_timer.velocity);
				//停止计时器
				_timer.Stop();
			}
		}
		else
		{
			//如果弹簧动画生效
			if (_spring.active)
			{
				//更新弹簧动画位置相关信息
				_spring.position = boundsOverlap.x;
				_spring.target = 0f;
				_spring.Update();
				point.x += _spring.delta;
			}
		}

		// Only the change from the ray point is applied, so the camera moves by the computed
		// offset.
		_cameraTransform.position += point - hitInfo.point;
	}

	/// <summary>
	/// 按下触发
	/// </summary>
	/// <param name="press"></param>
	private void OnPress(bool press)
	{
		//是否按下
		_pressed = press;
		//按下
		if (_pressed)
		{
			//停止定时器和弹簧动画
			_timer.Stop();
			// A new touch cancels any fling or spring so the drag takes over at once.
			_spring.Stop();
			//更新触摸点
			_inputPosition = GetInputPosition();
			//累计位移清零
			_inputDelta = Vector3.zero;
		}
		else
		{
			//触摸点停止移动
			OnTouchStopped();
		}
	}

	/// <summary>
	/// 点击触发
	/// </summary>
	private void OnClick()
	{
		// A click ends the press the same way a release does.
		_pressed = false;
		OnTouchStopped();
	}

	/// <summary>
	/// 触点停止移动
	/// </summary>
	protected void OnTouchStopped()
	{
		//视口中心点发出射线
		Ray ray = storeCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		//射线碰撞结果
		RaycastHit hitInfo;

		//射线方向碰到1000距离范围的collider碰撞信息
		_collider.Raycast(ray, out hitInfo, 1000f);

		// Released past a bound: spring back. Otherwise fling at a quarter of the drag velocity
		// from the current point.
		if (BoundsOverlap().x != 0f)
		{
			//启动弹簧动画，从0开始
			_spring.Start(0f);
			//停止定时器
			_timer.Stop();
		}
		else
		{
			//重新启动定时器
			_timer.Start(hitInfo.point.x, _inputVelocity.x * 0.25f);
			//停止弹簧动画
			_spring.Stop();
		}
	}

	/// <summary>
	/// 计算当前视口是否超过范围
	/// </summary>
	/// <returns></returns>
	public Vector3 BoundsOverlap()
	{
		// The result is negative when left of leftBound, positive when right of rightBound, and
		// zero in between.
		Vector3 left = Vector3.zero;
		Vector3 right = Vector3.zero;

		//当前与左边界重合程度
		left.x = _cameraTransform.position.x - leftBound.x;
		//当前与右边界重合程度
		right.x = _cameraTransform.position.x - rightBound.x;


		left.x = Mathf.Min(left.x, 0f);
		right.x = Mathf.Max(right.x, 0f);

		//返回左边界+右边界
		return left + right;
	}


	/// <summary>
	/// 获取触点第一个输入点位置
	/// </summary>
	/// <returns></returns>
	protected Vector3 GetInputPosition()
	{
		// Only the first input is used, so multitouch is ignored.
		return InputManager.inputs[0].clickInfo.point;
	}
}
