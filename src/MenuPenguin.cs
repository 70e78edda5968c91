/*
 * Wanders a penguin across a pen grid one cell at a time. Between decisions it glides along its
 * direction every frame. At each decision it tries to keep going, then a random perpendicular
 * side, then the other side, then back the way it came. If all four cells are taken, it stays put
 * and tries again next frame.
 */
using UnityEngine;

public class MenuPenguin : MonoBehaviour
{
	public float maxMoveSpeed = 0f;
	public float minMoveSpeed = 0f;

	protected Vector2 _moveDirection;
	protected float _moveSpeed;
	protected Transform _transform;
	protected PenguinPen _pen;
	protected float _nextUpdateTime;

	public void Add(PenguinPen parent)
	{
		_transform = transform;
		_pen = parent;
		
		_transform.parent = parent.transform;
		_transform.localPosition = _pen.GetNextOpenPosition();
		_nextUpdateTime = Time.time;
		_moveDirection = Vector2.zero;
		
		// Starts on a random axis with a random sign, so only one of x and y is nonzero.
		int i = Random.Range(0, 2);
		if(i == 1)
		{
			_moveDirection.x = Random.Range(0,2) == 1? 1 : -1;
		}
		else
		{
			_moveDirection.y = Random.Range(0,2) == 1? 1 : -1;
		}
		
		_moveSpeed = Random.Range(minMoveSpeed, maxMoveSpeed);
	}
	
	public void UpdatePenguin()
	{
		if(Time.time < _nextUpdateTime)
		{
			_transform.localPosition += _moveSpeed * new Vector3(_moveDirection.x, 0, _moveDirection.y) * Time.deltaTime;
			return;
		}
		
		PenGridSpace gs = _pen.GridSpaceAtPosition(_transform.localPosition);
		
		Vector2 moveDir = _moveDirection;
		
		if(MoveToNextSpace(gs, moveDir)) return;

		if(_moveDirection.x != 0)
		{
			moveDir.x = 0f;
			moveDir.y = Random.Range(0,2) == 1? 1 : -1;
			
			if(MoveToNextSpace(gs, moveDir)) return;

			moveDir.y = -moveDir.y;
			
			if(MoveToNextSpace(gs, moveDir)) return;

			moveDir = _moveDirection;
			moveDir.x = -moveDir.x;
			
			if(MoveToNextSpace(gs, moveDir)) return;
		}
		else
		{
			moveDir.y = 0f;
			moveDir.x = Random.Range(0,2) == 1? 1 : -1;
			
			if(MoveToNextSpace(gs, moveDir)) return;
			
			moveDir.x = -moveDir.x;
			
			if(MoveToNextSpace(gs, moveDir)) return;

			moveDir = _moveDirection;
			moveDir.y = -moveDir.y;
			
			if(MoveToNextSpace(gs, moveDir)) return;
		}
	}
	
	protected bool MoveToNextSpace(PenGridSpace current, Vector2 newDirection)
	{
		int x = current.x + (int)(newDirection.x);
		// Grid rows run opposite to direction y, so a positive y step lowers the row index.
		int y = current.y - (int)(newDirection.y);
		
		if(_pen.GridSpaceOccupied(x,y)) return false;
		
		_transform.forward = new Vector3(newDirection.x, 0, newDirection.y);
		// Snaps to the centre of the cell being left, frees it and reserves the target cell before
		// moving off.
		_transform.localPosition = _pen.GetPositionOfSpace(current);
		_pen.SetSpaceOccupied(current, false);
		_pen.SetSpaceOccupied(x, y, true);
		
		if(_moveDirection != newDirection)
		{
			_moveSpeed = Random.Range(minMoveSpeed, maxMoveSpeed);
		}

		_moveDirection = newDirection;
		// At speed 2, the next decision comes 0.5 seconds later.
		_nextUpdateTime = Time.time + 1f / _moveSpeed;
		
		return true;
	}
}
