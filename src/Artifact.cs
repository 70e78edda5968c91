/*
 * Shows a tower's artifact as a cube of eight slots whose pieces twist like a puzzle. A bitmask of
 * collected pieces decides which pieces are visible. It comes from TowerData or is set by count.
 * Each refresh snaps the pieces to their solved slots, then replays a fixed list of face turns
 * backwards to scramble them. Solve plays the same list forwards as animated turns and shows the
 * finished model at the end. Later turns pick pieces by slot, so the slot map must be updated
 * after every turn.
 */
using UnityEngine;
using System;
using Magic;

public class Artifact : MonoBehaviour 
{
	public const int setSize = 4;
	public MeshFilter[] pieces;
	public GameObject finished;
	
	protected TowerData _towerData;
	/// <summary>
	/// Bit i set means piece i has been collected; RefreshPieces reads it to choose which pieces
	/// are visible.
	/// </summary>
	protected uint _artifactPieces;
	protected Transform[] _pieceTransforms;
	/// <summary>
	/// Slot-to-piece map: entry s is the index into pieces of the piece now sitting in cube slot s,
	/// using the slot numbering of Awake and _defaultPositions.
	/// </summary>
	protected int[] _arrangedIndices;
	/// <summary>
	/// Scratch copy of _arrangedIndices that a turn writes into. It is copied back after every
	/// turn, so slots outside the turned face keep their entries.
	/// </summary>
	protected int[] _tmpIndices;
	protected Transform _transform;
	
	/// <summary>
	/// A face's pieces are parented to a rotator, the rotator is turned, and the pieces are
	/// reparented back. There are two rotators because each step turns two faces at once.
	/// </summary>
	protected Transform _rotator0;
	protected Transform _rotator1;
	
	public TowerData towerData
	{
		get { return _towerData; }
		set
		{
			_towerData = value;
			_artifactPieces = _towerData.artifactPieces;
			RefreshPieces();
		}
	}
	
	public int collectedArtifactPieces
	{
		get { return (int)GRUtils.NumberOfSetBits(_artifactPieces); }
		set
		{
			// Marks the lowest value pieces as collected, capped at 31 bits. For example, 3 sets
			// bits 0 to 2 (0b111), and zero or a negative value clears them all.
			_artifactPieces = 0;
			int i = value;
			if(i > 31)
				i = 31;
			
			for(int j = 0; j < i; j++)
				_artifactPieces |= ((0xFFFFFFFF) & (uint)(1 << j));
				
			RefreshPieces();
		}
	}
	
	/// <summary>
	/// Compares the number of set bits, not which bits are set, with the piece count.
	/// </summary>
	public bool complete { get { return collectedArtifactPieces == pieces.Length; } }
	
	void Awake()
	{
		_transform = transform;
		_pieceTransforms = new Transform[pieces.Length];
		_arrangedIndices = new int[pieces.Length];
		_tmpIndices = new int[pieces.Length];
		
		_rotator0 = new GameObject("_rotator0").transform;
		_rotator0.parent = _transform;
		_rotator0.localPosition = Vector3.zero;
		_rotator0.localRotation = Quaternion.identity;
		_rotator0.localScale = Vector3.one;
		
		_rotator1 = new GameObject("_rotator1").transform;
		_rotator1.parent = _transform;
		_rotator1.localPosition = Vector3.zero;
		_rotator1.localRotation = Quaternion.identity;
		_rotator1.localScale = Vector3.one;
		
		// Each piece's slot comes from the octant of its local position: +1 for x > 0, +2 for y ≤
		// 0, +4 for z > 0. For example, (0.5, -0.5, 0.5) gives 1+2+4 = 7, which matches
		// _defaultPositions[7].
		for(int i = 0; i < pieces.Length; i++)
		{
			_pieceTransforms[i] = pieces[i].transform;
			
			Vector3 p = _pieceTransforms[i].localPosition;
			int index;
			if(p.z > 0)
			{
				if(p.y > 0)
					index = (p.x > 0) ? (5) : (4);
				else
					index = (p.x > 0) ? (7) : (6);
			}
			else
			{
				if(p.y > 0)
					index = (p.x > 0) ? (1) : (0);
				else
					index = (p.x > 0) ? (3) : (2);
			}
			_arrangedIndices[index] = i;
			_tmpIndices[index] = i;
		}
	}
	
	public void ActivatePiece(int index)
	{
		pieces[index].gameObject.SetActive(true);
		// Only the bit is recorded here; the other pieces' visibility and the scramble are not
		// refreshed.
		_artifactPieces |= (uint)(1 << index);
	}
	
	public void Shuffle()
	{
		// Pieces are moved between this transform and the rotators at unit scale, and the
		// artifact's scale is restored afterwards.
		Vector3 scale = _transform.localScale;
		_transform.localScale = Vector3.one;
		
		// Undoes the solve sequence, last step first with negated spins, so that Solve's forward
		// playback ends with every piece in its solved slot.
		for(int i = _rotations.Length - 1; i >= 0; i--)
		{
			RotationInfo rote = _rotations[i];
			SpinSet(rotationSets[rote.set0], _rotator0, -rote.rotation0);
			SpinSet(rotationSets[rote.set1], _rotator1, -rote.rotation1);
		}	
		
		_transform.localScale = scale;
	}
	
	public void Reset()
	{
		// Puts whatever piece occupies slot i at that slot's solved position with no rotation; the
		// slot map itself is not changed.
		for(int i = 0; i < _arrangedIndices.Length; i++)
		{
			int ind = _arrangedIndices[i];
			_pieceTransforms[ind].localPosition = _defaultPositions[i];
			_pieceTransforms[ind].localRotation = Quaternion.identity;
		}
	}
	
	public float Solve(Action callback)
	{
		SFXManager.PlaySound("artifact_solve", false, 0, 0, true);
		
		DoSolve(callback);
		// Each step's tween lasts 0.5 seconds and both of its faces turn together, so the ten
		// listed steps report 5 seconds.
		return 0.5f * _rotations.Length;
	}
	
	protected void RefreshPieces()
	{
		// When complete, the finished model replaces every piece. Otherwise only collected pieces
		// show, and the cube is reset and scrambled again.
		bool c = complete;
		for(int i = 0; i < pieces.Length; i++)
		{
			if(c)
				pieces[i].gameObject.SetActive(false);
			else
			{
				int mask = (1 << i);
				pieces[i].gameObject.SetActive((_artifactPieces & mask) == mask);
			}
		}
		
		finished.SetActive(c);
		
		if(!c)
		{
			Reset();
			
			// Skipped when more bits are set than there are pieces, because complete is also false
			// in that case.
			if(collectedArtifactPieces < pieces.Length)
				Shuffle();
		}
	}
	
	protected void DoSolve(Action callback, int ind = 0)
	{
		if(ind >= _rotations.Length)
		{
			for(int i = 0; i < pieces.Length; i++)
				pieces[i].gameObject.SetActive(false);
			
			finished.SetActive(true);
			
			if(callback != null)
				callback();
			
			return;
		}
		
		// Both turns of this step report to one helper created with a count of 2, and the next
		// step is started through it, so the steps run one after another.
		CallbackHelper cb = CallbackHelper.Get(delegate() { DoSolve(callback, ind + 1); }, 2);
		
		RotationInfo rote = _rotations[ind];
		AnimateSpinSet(rotationSets[rote.set0], _rotator0, rote.rotation0, cb.Callback);
		AnimateSpinSet(rotationSets[rote.set1], _rotator1, rote.rotation1, cb.Callback);
		
		SFXManager.PlaySound("artifact_slide", false, 0, 0.025f, true);
	}
	
	protected void SpinSet(RotationSet s, Transform rotator, int spins)
	{
		rotator.localRotation = Quaternion.identity;
		
		// One spin is a negative quarter turn about the face axis; for example, -5 spins gives 450
		// degrees.
		float a = spins * -90.0f;
		Vector3 axis = s.axis;
		
		for(int i = 0; i < s.indices.Length; i++)
		{
			int ind = _arrangedIndices[s[i]];
			_pieceTransforms[ind].parent = rotator;
		}
		
		rotator.Rotate(axis, a, Space.World);
		
		for(int i = 0; i < s.indices.Length; i++)
		{
			int ind = _arrangedIndices[s[i]];
			_pieceTransforms[ind].parent = _transform;
			
			// The piece at cycle position i moves to position (i + spins) mod 4, brought back into
			// 0 to 3 because C# % keeps the sign. For example, i = 0 with spins = -5 gives -1,
			// which becomes 3.
			int j = i + spins;
				j %= s.indices.Length;
			if(j < 0)
				j += s.indices.Length;
			
			_tmpIndices[s[j]] = ind;
		}
		
		// Copied back only after all four moves, so reads of _arrangedIndices inside the loop
		// still see the layout from before the turn.
		for(int i = 0; i < _tmpIndices.Length; i++)
		{
			_arrangedIndices[i] = _tmpIndices[i];
		}
	}
	
	protected void AnimateSpinSet(RotationSet s, Transform rotator, int spins, Action callback)
	{
		rotator.localRotation = Quaternion.identity;
		
		float a = spins * -90.0f;
		Vector3 axis = s.axis;
		
		for(int i = 0; i < s.indices.Length; i++)
		{
			int ind = _arrangedIndices[s[i]];
			_pieceTransforms[ind].parent = rotator;
		}
		
		// The slot bookkeeping waits for the tween to complete, so the slot map keeps the pre-turn
		// layout until the pieces are reparented.
		Action<Transform> finalCallback = delegate(Transform tran)
		{
			for(int i = 0; i < s.indices.Length; i++)
			{
				int ind = _arrangedIndices[s[i]];
				_pieceTransforms[ind].parent = _transform;
				
				int j = i + spins;
					j %= s.indices.Length;
				if(j < 0)
					j += s.indices.Length;
				
				_tmpIndices[s[j]] = ind;
			}
			
			for(int i = 0; i < _tmpIndices.Length; i++)
				_arrangedIndices[i] = _tmpIndices[i];
			
			if(callback != null)
				callback();
		};
		
		GoKitLite.instance.localRotationTo(rotator, 0.5f, axis * a, 0, GoKitLiteEasing.Cubic.EaseOut, true ).setCompletionHandler( finalCallback );
	}
	
	/// <summary>
	/// One cube face: its four slots in cycle order, the axis it turns about, and the index of the
	/// opposite face's set.
	/// </summary>
	protected class RotationSet
	{
		public RotationSet(int[] i, Vector3 a, int c)
		{
			indices = i;
			axis = a;
			complement = c;
		}
		
		public int[] indices { get; protected set; }
		public Vector3 axis { get; protected set; }
		public int complement { get; protected set; }
		
		public int this[int i]
		{
			get { return indices[i]; }
		}
	}
	
	/// <summary>
	/// One step: two faces turned together, each by a signed number of quarter turns.
	/// </summary>
	protected struct RotationInfo
	{
		public int set0;
		public int set1;
		public int rotation0;
		public int rotation1;
		
		public RotationInfo(int s0, int r0, int s1, int r1)
		{
			set0 = s0;
			set1 = s1;
			rotation0 = r0;
			rotation1 = r1;
		}
	}
	
	/// <summary>
	/// Faces come in opposite pairs: sets 0 and 1 split on y, sets 2 and 3 on x, sets 4 and 5 on z.
	/// </summary>
	protected static readonly RotationSet[] rotationSets = new RotationSet[]
	{
		new RotationSet(new int[]{0, 1, 5, 4}, Vector3.up, 1),
		new RotationSet(new int[]{2, 3, 7, 6}, Vector3.up, 0),
		new RotationSet(new int[]{1, 3, 7, 5}, Vector3.right, 3),
		new RotationSet(new int[]{0, 2, 6, 4}, Vector3.right, 2),
		new RotationSet(new int[]{0, 1, 3, 2}, Vector3.forward, 5),
		new RotationSet(new int[]{4, 5, 7, 6}, Vector3.forward, 4)
	};
	
	/// <summary>
	/// Steps in solve order. Every step pairs opposite faces, so its two turns touch separate slots
	/// and can run at the same time.
	/// </summary>
	protected static readonly RotationInfo[] _rotations = new RotationInfo[]
	{
		new RotationInfo(4, -5, 5, 3),
		new RotationInfo(0, 2, 1, -4),
		
		new RotationInfo(0, 5, 1, -1),
		new RotationInfo(4, -1, 5, 1),
		
		new RotationInfo(0, -1, 1, 2),
		new RotationInfo(4, 5, 5, -1),
		
		new RotationInfo(5, 5, 4, -3),
		new RotationInfo(0, 3, 1, -4),
		
		new RotationInfo(5, -4, 4, 1),
		new RotationInfo(0, 2, 1, -1),
	};
	
	/// <summary>
	/// Solved position of each slot around the cube's origin.
	/// </summary>
	protected static readonly Vector3[] _defaultPositions = new Vector3[]
	{
		new Vector3(-0.5f, 0.5f, -0.5f),
		new Vector3(0.5f, 0.5f, -0.5f),
		new Vector3(-0.5f, -0.5f, -0.5f),
		new Vector3(0.5f, -0.5f, -0.5f),
		new Vector3(-0.5f, 0.5f, 0.5f),
		new Vector3(0.5f, 0.5f, 0.5f),
		new Vector3(-0.5f, -0.5f, 0.5f),
		new Vector3(0.5f, -0.5f, 0.5f)
	};
}
