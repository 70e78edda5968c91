/*
 * Holds heatmap samples: a grid is a fixed array of points and a set is a fixed array of grids,
 * and both are serialized but hidden in the inspector. An index past the end reads as null, and
 * writes to it are ignored.
 */
using UnityEngine;

[System.Serializable]
public class HeatmapPoint
{
	public bool data;
	public int count;
	public float density;

	public HeatmapPoint(int c)
	{
		data = true;
		count = c;
		density = 0.0f;
	}
}

[System.Serializable]
public class HeatmapGrid
{
	[SerializeField][HideInInspector] protected HeatmapPoint[] _points;

	public HeatmapGrid(int size)
	{
		// Each slot starts null until it is filled through the indexer.
		_points = new HeatmapPoint[size];
	}

	public HeatmapPoint this[int i]
	{
		get
		{ 
			if(i >= _points.Length)
				return null;

			return _points[i];
		}
		set
		{
			if(i >= _points.Length)
				return;

			_points[i] = value;
		}
	}

	public int Length{ get{ return _points.Length; } }
}

[System.Serializable]
public class HeatmapSet
{
	[HideInInspector][SerializeField] protected HeatmapGrid[] _grids;
	
	public HeatmapSet(int size)
	{
		// Each grid slot starts null until it is assigned.
		_grids = new HeatmapGrid[size];
	}

	public HeatmapGrid[] grids { get{ return _grids; } }
	
	public HeatmapGrid this[int i]
	{
		get
		{ 
			if(i >= _grids.Length)
				return null;
			
			return _grids[i];
		}
		set
		{
			if(i >= _grids.Length)
				return;
			
			_grids[i] = value;
		}
	}
}
