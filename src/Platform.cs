/*
 * Saveable platform whose width is stored as one byte. Its mesh is rebuilt from end caps plus
 * middle pieces of 4, 2 and 1 units, combined into one mesh, with a box collider sized width by
 * height by one.
 */
using UnityEngine;
using System.IO;

public class Platform : SaveableObject
{
	public byte height = 1;
	
	public Mesh segment1x;
	public Mesh segment2x;
	public Mesh segment4x;
	public Mesh endSegmentL;
	public Mesh endSegmentR;
	
	[SerializeField]
	[HideInInspector]
	protected byte _width = 2;

	protected MeshFilter _filter;
	protected BoxCollider _collider;
	
	protected override void Awake()
	{
		base.Awake();
		
		_filter = GetComponent<MeshFilter>();
		_collider = GetComponent<BoxCollider>();
		
		// A new mesh per instance, so combining writes into this platform's own mesh.
		_filter.sharedMesh = new Mesh();
	}
	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		writer.Write(_width);
	}
	
	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
		
		// Read after the base data, mirroring the write order in SerializeData.
		_width = reader.ReadByte();
		
		FillPlatform();
	}
	
	public CombineInstance[] CreateMesh()
	{
		int n = _width - 2;
		int n4 = 0;
		int n2 = 0;
		int n1 = 0;
		
		if (segment4x)
		{
			// Inner cells are filled greedily, using the largest assigned piece first.
			n4 = n / 4;
			n -= n4 * 4;
		}
		
		if (segment2x)
		{
			n2 = n / 2;
			n -= n2 * 2;
		}
		
		if (segment1x)
		n1 = n;
		
		Matrix4x4 m = new Matrix4x4();
		m.SetColumn(0, Vector3.right);
		m.SetColumn(1, Vector3.up);
		m.SetColumn(2, Vector3.forward);
		// Starts at the centre of the leftmost unit cell, and each piece's centre is then stepped
		// along x. For width 7: the left cap sits at -3, one 1x piece at -2, one 4x piece at 0.5
		// and the right cap at 3.
		m.SetColumn(3, new Vector4(-_width * 0.5f + 0.5f,0f,0f,1f));
		
		CombineInstance[] combine = new CombineInstance[n1 + n2 + n4 + 2];
		
		int i = 0;
		
		combine[i] = new CombineInstance()
		{
			mesh = endSegmentL,
			subMeshIndex = 0,
			transform = m
		}; i++;
		
		for (int j = 0; j < n1; j++)
		{
			m.m03 += 1f;
			combine[i] = new CombineInstance()
			{
				mesh = segment1x,
				subMeshIndex = 0,
				transform = m
			}; i++;
		}
		
		m.m03 -= 0.5f;
		for (int j = 0; j < n2; j++)
		{
			m.m03 += 2f;
			combine[i] = new CombineInstance()
			{
				mesh = segment2x,
				subMeshIndex = 0,
				transform = m
			}; i++;
		}
		
		m.m03 -= 1f;
		for (int j = 0; j < n4; j++)
		{
			m.m03 += 4f;
			combine[i] = new CombineInstance()
			{
				mesh = segment4x,
				subMeshIndex = 0,
				transform = m
			}; i++;
		}
		
		m.m03 += 2.5f;
		combine[i] = new CombineInstance()
		{
			mesh = endSegmentR,
			subMeshIndex = 0,
			transform = m
		};
		
		return combine;
	}
	
	protected void FillPlatform()
	{
		_filter.sharedMesh.CombineMeshes(CreateMesh(),true,true);
		
		_collider.size = new Vector3(_width,height,1f);
	}
}
