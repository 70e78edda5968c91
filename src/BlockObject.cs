/*
 * Tiled block measured in whole cells. Each cell gets a randomly chosen mesh for its place in the
 * grid (corner, edge or center), and the cells are merged into one mesh. The whole block is
 * shifted so the chosen anchor edge or corner sits at the origin, and the box collider uses the
 * same shift. Loading reads the saved bytes, converts older layouts, then calls Setup to rebuild
 * the mesh and collider.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(BoxCollider))]
public class BlockObject : SaveableObject 
{
	public const int minWidth = 1;
	public const int minHeight = 1;
	
	public BlockObjectAnchor anchor;
	public BlockObjectOrientation orientation;
	
	public Color displayColor = new Color(1, 0, 0, 0.25f);
	public bool smallCollision = true;
	
	public Mesh[] top;
	public Mesh[] bottom;
	
	public Mesh[] left;
	public Mesh[] right;
	
	public Mesh[] topLeft;
	public Mesh[] topRight;
	
	public Mesh[] bottomLeft;
	public Mesh[] bottomRight;
	
	public Mesh[] center;
	
	public float zOffset;
	
	[HideInInspector]
	[SerializeField]
	protected byte _width = 1;
	[SerializeField]
	[HideInInspector]
	protected byte _height = 1;
	
	protected BoxCollider _collider;
	protected MeshFilter _filter;
	protected MeshRenderer _renderer;
	
	/// <summary>
	/// At least 1, so new saves use the layout with a separate orientation byte.
	/// </summary>
	public override byte versionNumber { get { return (byte)Mathf.Max((int)base.versionNumber, 1); } }
	
	public virtual byte width 
	{
		get { return _width; }
		// Clamps to at least one cell; the mesh is not rebuilt here.
		set { _width = (byte)Mathf.Max((int)value, minWidth); }
	}
	
	public virtual byte height
	{
		get { return _height; }
		set { _height = (byte)Mathf.Max((int)value, minHeight); }
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		_collider = collider as BoxCollider;
		_filter = GetComponent<MeshFilter>();
		_renderer = renderer as MeshRenderer;
		
		_filter.sharedMesh = new Mesh();
	}
	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		
		writer.Write((byte)anchor);
		writer.Write((byte)orientation);
		writer.Write(_width);
		writer.Write(_height);
	}
	
	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
		
		byte anch = reader.ReadByte();
		
		// Older data has one byte for both fields: 0 means bottom-anchored, anything else means
		// top-anchored, and there is no orientation byte.
		if(version < 1)
		{
			if(anch == 0)
			{
				anchor = BlockObjectAnchor.BOTTOM;
				orientation = BlockObjectOrientation.UPLEFT;
			}
			else
			{
				anchor = BlockObjectAnchor.TOP;
				orientation = BlockObjectOrientation.DOWNLEFT;
			}
		}
		else
		{
			anchor = (BlockObjectAnchor)anch;
			orientation = (BlockObjectOrientation)reader.ReadByte();
		}
		
		_width = reader.ReadByte();
		_height = reader.ReadByte();
		
		// Old heights were twice the current unit and are halved, rounding up; for example, 5
		// becomes 3.
		if(version < 1)
			_height = (byte)Mathf.Ceil(_height * 0.5f);
		
		Setup();
	}
	
	public virtual Mesh GetMesh()
	{
		CombineInstance[] cis = new CombineInstance[_width * _height];
		
		// Center of cell (0,0) in a grid centered on the origin, with columns going right and rows
		// going down; for example, width 3 and height 2 give (-1, 0.5).
		Vector4 vup = new Vector4((-_width * 0.5f) + 0.5f, (_height * 0.5f) - 0.5f, 0, 0);
		
		Matrix4x4 orientationMatrix = GetMatrixForAnchor();
		Matrix4x4 tranMatrix = new Matrix4x4();
		tranMatrix.SetColumn(0, Vector3.right);
		tranMatrix.SetColumn(1, Vector3.up);
		tranMatrix.SetColumn(2, Vector3.forward);
		for(int i = 0; i < _width; i++)
		{
			for(int j = 0; j < _height; j++)
			{
				// The anchor offset is applied first, then this per-cell translation.
				tranMatrix.SetColumn(3, vup + new Vector4(i, -j, zOffset, 0));
				
				cis[(i * _height) + j] = new CombineInstance()
				{
					mesh = GetMeshForPosition(i, j),
					subMeshIndex = 0,
					transform = tranMatrix * orientationMatrix
				};
			}
		}
		
		Mesh m = new Mesh();
		m.CombineMeshes(cis, true, true);
		
		return m;
	}
	
	public Matrix4x4 GetMatrixForAnchor()
	{
		Vector3 offset;
		switch(anchor)
		{
			case BlockObjectAnchor.TOP:
				// Each case shifts by half a dimension so the named edge lands on the origin. For
				// example, TOP with height 2 moves the block down by 1, putting its top edge at y
				// = 0.
				offset = new Vector3(0, -_height * 0.5f, 0);
				break;
			case BlockObjectAnchor.BOTTOM:
				offset = new Vector3(0, _height * 0.5f, 0);
				break;
			case BlockObjectAnchor.LEFT:
				offset = new Vector3(_width * 0.5f, 0, 0);
				break;
			case BlockObjectAnchor.RIGHT:
				offset = new Vector3(-_width * 0.5f, 0, 0);
				break;
			case BlockObjectAnchor.TOPLEFT:
				offset = new Vector3(_width * 0.5f, -_height * 0.5f, 0);
				break;
			case BlockObjectAnchor.TOPRIGHT:
				offset = new Vector3(-_width * 0.5f, -_height * 0.5f, 0);
				break;
			case BlockObjectAnchor.BOTTOMLEFT:
				offset = new Vector3(_width * 0.5f, _height * 0.5f, 0);
				break;
			case BlockObjectAnchor.BOTTOMRIGHT:
				offset = new Vector3(-_width * 0.5f, _height * 0.5f, 0);
				break;
			default:
				offset = new Vector3(0, 0, 0);
				break;
		}
		
		return Matrix4x4.TRS(offset, Quaternion.identity, Vector3.one);
	}

	protected virtual void Setup()
	{
		_filter.sharedMesh = GetMesh();
		Matrix4x4 anchorMatrix = GetMatrixForAnchor();

		_collider.center = anchorMatrix.MultiplyPoint(Vector3.zero);
		// The small box is half a cell smaller in each direction, but never under 0.75, and 4
		// deep. For example, width 1 gives 0.75 and width 3 gives 2.5.
		_collider.size = (smallCollision) ? new Vector3(Mathf.Max(_width - 0.5f, 0.75f), Mathf.Max(_height - 0.5f, 0.75f), 4) : new Vector3(_width, _height, 1);
	}
	
	protected virtual Mesh GetMeshForPosition(int x, int y)
	{
		// A one-cell-wide block facing right falls through to the right-column meshes. A
		// one-cell-high block facing down falls through to the bottom-row meshes.
		bool w = _width == 1 && (orientation == BlockObjectOrientation.UPRIGHT || orientation == BlockObjectOrientation.DOWNRIGHT);
		bool h = _height == 1 && (orientation == BlockObjectOrientation.DOWNLEFT || orientation == BlockObjectOrientation.DOWNRIGHT);
		
		if(x == 0 && !w)
		{
			if(y == 0 && !h)
				return topLeft[Random.Range(0, topLeft.Length)];
			
			if(y < _height - 1)
				return left[Random.Range(0, left.Length)];
				
			return bottomLeft[Random.Range(0, bottomLeft.Length)];
		}
		
		if(x < _width - 1)
		{
			if(y == 0 && !h)
				return top[Random.Range(0, top.Length)];
			
			if(y < _height - 1)
				return center[Random.Range(0, center.Length)];
				
			return bottom[Random.Range(0, bottom.Length)];
		}
		
		if(y == 0 && !h)
			return topRight[Random.Range(0, topRight.Length)];
		
		if(y < _height - 1)
			return right[Random.Range(0, right.Length)];
			
		return bottomRight[Random.Range(0, bottomRight.Length)];
	}
		
	protected virtual void BaseDeserialize(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
	}
}
