/*
 * Builds a child box collider on its own kinematic rigidbody and fits it to the block's cells,
 * inset by a padding. Awake creates the child once under the block's transform. Setup then sets
 * the collider's center from the anchor matrix and its size from the block's width and height. On
 * an axis that is one cell long, the padding is taken off once and the box is pushed toward the
 * side given by the orientation; on longer axes it is taken off both ends.
 */
using UnityEngine;

/// <summary>
/// 碰撞块怪物.
/// </summary>
public class SpikeObstacle : BlockObject
{
	/// <summary>
	/// 碰撞盒边距
	/// </summary>
	public Vector2 lightColliderPadding;

	/// <summary>
	/// 碰撞盒
	/// </summary>
	protected BoxCollider _lightCollider;

	protected override void Awake()
	{
		base.Awake();

		var lightColliderObject = new GameObject("_lightCollision");
		lightColliderObject.transform.parent = _transform;
		lightColliderObject.transform.localPosition = Vector3.zero;
		// A kinematic rigidbody lets the collider follow its parent's transform without being
		// moved by the physics simulation.
		lightColliderObject.AddComponent<Rigidbody>().isKinematic = true;
		_lightCollider = lightColliderObject.AddComponent<BoxCollider>();
		lightColliderObject.layer = 24;
	}

	protected override void Setup()
	{
		base.Setup();

		var matrix = GetMatrixForAnchor();

		//原点
		var origin = matrix.MultiplyPoint(Vector3.zero);

		//大小
		var boundsSize = new Vector3(_width, _height, 1);

		//处理长宽
		if (_width == 1)
		{
			// On a single-cell axis the padding is removed once and the center moves by half of
			// it. For example, padding 0.2 gives width 0.8 and a 0.1 shift: left for UPLEFT and
			// DOWNLEFT, right otherwise.
			boundsSize.x -= lightColliderPadding.x;

			if (orientation == BlockObjectOrientation.UPLEFT ||
				orientation == BlockObjectOrientation.DOWNLEFT)
			{
				origin.x -= lightColliderPadding.x * 0.5f;
			}
			else
			{
				origin.x += lightColliderPadding.x * 0.5f;
			}
		}
		else
		{
			// On wider blocks both ends are trimmed and the center stays put. For example, width 3
			// with padding 0.2 gives 2.6.
			boundsSize.x -= lightColliderPadding.x * 2f;
		}

		if (_height == 1)
		{
			boundsSize.y -= lightColliderPadding.y;

			// Vertically, UPLEFT and UPRIGHT shift the box down and the other orientations shift
			// it up.
			if (orientation == BlockObjectOrientation.UPLEFT ||
				orientation == BlockObjectOrientation.UPRIGHT)
			{
				origin.y -= lightColliderPadding.y * 0.5f;
			}
			else
			{
				origin.y += lightColliderPadding.y * 0.5f;
			}
		}
		else
		{
			boundsSize.y -= lightColliderPadding.y * 2f;
		}

		//设置碰撞盒
		_lightCollider.center = origin;
		_lightCollider.size = boundsSize;
	}
}
