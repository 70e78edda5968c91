/*
 * Keeps a 10 by 10 grid of pen spaces centred on the origin in the XZ plane, spawns 30 menu
 * penguins on Start and updates them each frame. Free spaces sit in a linked list built in random
 * order. Each space owns a single node that is in the list exactly while the space is unoccupied,
 * so claiming or freeing a space is a constant-time unlink or append. GetNextOpenPosition claims
 * the head of that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class PenGridSpace
{
	public PenGridSpace(int xPos, int yPos)
	{
		x = (byte)xPos;
		y = (byte)yPos;
		occupied = false;

		// One node per space for its whole life, reused on every add and remove.
		node = new LinkedListNode<PenGridSpace>(this);
	}

	public byte x
	{
		get;
		protected set;
	}
	public byte y
	{
		get;
		protected set;
	}
	public LinkedListNode<PenGridSpace> node
	{
		get;
		protected set;
	}

	public bool occupied;
}

public class PenguinPen : MonoBehaviour
{
	public List<MenuPenguin> penguins 	{ get; protected set; }
	public Bounds penBounds 			{ get; protected set; }

	public MenuPenguin penguinPrefab;

	/// <summary>
	/// The penguin grid spaces.
	/// [x, y]
	/// </summary>
	protected PenGridSpace[,] _grid;
	protected LinkedList<PenGridSpace> _openSpaces;

	void Start()
	{
		penguins = new List<MenuPenguin>(30);

		CreateGrid();
		for(int i = 0; i < 30; ++i)
		{
			AddPenguin();
		}
	}

	void Update()
	{
		for(int i = 0; i < penguins.Count; ++i)
		{
			penguins[i].UpdatePenguin();
		}
	}

	public void AddPenguinAnimated()
	{
		AddPenguin();
	}

	public void AddPenguin()
	{
		MenuPenguin penguin = Instantiate(penguinPrefab) as MenuPenguin;

		penguin.Add(this);
		penguins.Add(penguin);
	}

	public PenGridSpace GridSpaceAtPosition(Vector3 position)
	{
		// World x and z map to column and row, with row 0 at the largest z. The point (-4.5, 0,
		// 4.5), the centre of space [0,0], gives floor(0.5) = 0 for both.
		int x = Mathf.FloorToInt(position.x + _grid.GetLength(0) * 0.5f);
		int y = Mathf.FloorToInt(_grid.GetLength(1) * 0.5f - position.z);
		if(x >= _grid.GetLength(0) || x < 0) return null;
		if(y >= _grid.GetLength(1) || y < 0) return null;

		return _grid[x, y];
	}

	public Vector3 GetPositionOfSpace(int x, int y)
	{
		return new Vector3(_grid.GetLength(0) * -0.5f + 0.5f + x, 0, _grid.GetLength(1) * 0.5f - 0.5f - y);
	}
	public Vector3 GetPositionOfSpace(PenGridSpace g)
	{
		return GetPositionOfSpace(g.x, g.y);
	}

	public Vector3 GetNextOpenPosition()
	{
		var g = _openSpaces.First.Value;
		SetSpaceOccupied(g.x, g.y, true);
		return GetPositionOfSpace(g);
	}

	public bool GridSpaceOccupied(int x, int y)
	{
		// Off-grid spaces count as occupied.
		if(x >= _grid.GetLength(0) || x < 0) return true;
		if(y >= _grid.GetLength(1) || y < 0) return true;
		return _grid[x, y].occupied;
	}

	public void SetSpaceOccupied(Vector3 position, bool occupied)
	{
		var g = GridSpaceAtPosition(position);
		if(g == null) return;

		SetSpaceOccupied(g, occupied);
	}

	public void SetSpaceOccupied(int x, int y, bool occupied)
	{
		if(x >= _grid.GetLength(0) || x < 0) return;
		if(y >= _grid.GetLength(1) || y < 0) return;

		SetSpaceOccupied(_grid[x, y], occupied);
	}
	public void SetSpaceOccupied(PenGridSpace g, bool occupied)
	{
		// The early return stops a node from being removed or appended twice, which LinkedList
		// rejects. Freed spaces go to the back, so they are handed out after the older open ones.
		if(g.occupied == occupied) return;

		g.occupied = occupied;
		if(occupied)
			_openSpaces.Remove(g.node);
		else _openSpaces.AddLast(g.node);
	}

	protected void CreateGrid()
	{
		_grid = new PenGridSpace[10, 10];
		_openSpaces = new LinkedList<PenGridSpace>();

		for(int x = 0; x < _grid.GetLength(0); ++x)
		{
			for(int y = 0; y < _grid.GetLength(1); ++y)
			{
				_grid[x,y] = new PenGridSpace(x, y);

				// A coin flip puts each space at the front or the back, which roughly shuffles the
				// open order.
				bool front = Random.Range(0, 2) == 1;
				if(front)
				{
					_openSpaces.AddFirst(_grid[x,y].node);
				}
				else
				{
					_openSpaces.AddLast(_grid[x,y].node);
				}
			}
		}
	}
}
