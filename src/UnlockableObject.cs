using UnityEngine;
using System.IO;
using System.Text;

public class UnlockableObject : DestructibleObject
{
	public Mesh				displayMesh;	// The representation of the object when it's whole
	public RecycleableObject		key;		// The effect that gets recycled when the object gets broken
	public RecycleableParticle		destroyEffect;	// The effect that gets recycled when the object gets broken
	
	[HideInInspector,SerializeField]	protected string	_id;
	
	public override byte versionNumber
	{
		get
		{
			// Version is at least 3 because the 32-character id is only written and read from
			// version 3 on.
			return (byte)Mathf.Max((int)base.versionNumber, 3);
		}
	}
	
	public string id{ get { return _id; } }
	
	protected override void Awake ()
	{
		base.Awake();
		// Replaces the mesh set up by the base class with the whole-object mesh.
		_filter.sharedMesh = displayMesh;
		destroyEffect.CreateRecycler(4, false);
		key.CreateRecycler(4, false);
	}
	
	void OnDestroy ()
	{
		destroyEffect.DestroyRecycler();
		key.DestroyRecycler();
	}

	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		// An id that is missing or not 32 characters is replaced before writing, because the
		// reader always reads exactly 32 bytes.
		if (string.IsNullOrEmpty(_id) || _id.Length != 32)
		{
			GenerateId();
		}

		for (int i = 0; i < _id.Length; i++)
		{
			// Each char is written as one byte; ids from GenerateId are hex, so nothing is lost.
			writer.Write((byte)_id[i]);
		}
	}

	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
		// Older data has no id, so _id keeps its serialized value.
		if (version >= 3)
		{
			StringBuilder sb = new StringBuilder(32);
			for (int i = 0; i < 32; i++)
			{
				sb.Append((char)reader.ReadByte());
			}
			
			_id = sb.ToString();
		}
		
		// Doors already unlocked in this tower are hidden at load so they stay open. Freeing one
		// here would hand it out again to the next object of this level.
		if (GameState.currentTower.GetDoorUnlocked(id))
		{
			SetActive(false);
		}
	}
	
	public override void OnDeserialized(GRList<SaveableObject> objects)
	{
		base.OnDeserialized(objects);
		
		Matrix4x4 translation = GetMatrixForAnchor();
		// The anchor matrix's translation (its image of the origin) is added to the local
		// position.
		_transform.localPosition += translation.MultiplyPoint(Vector3.zero);
	}
	
	public override void Destroy (Vector3 position, Vector3 velocity)
	{
		// The unlock is recorded before the base destroy runs, so a later load frees this door.
		GameState.currentTower.UnlockDoor(id);
		UIKeyBank.instance.UseKey();
		destroyEffect.GetNext(_transform.position, Quaternion.identity);
		key.GetNext(_transform.position, Quaternion.identity);
		SFXManager.PlaySound("unlock");
		base.Destroy (position, velocity);
	}

	public void GenerateId()
	{
		// 16 GUID bytes become 32 lowercase hex characters, matching the fixed length
		// serialization expects.
		System.Guid guid = System.Guid.NewGuid();
		StringBuilder sb = new StringBuilder(32);
		byte[] bytes = guid.ToByteArray();
		for (int i = 0; i < bytes.Length; i++)
		{
			sb.AppendFormat("{0:x2}", bytes[i]);
		}
		
		_id = sb.ToString();
	}
	
	protected override void Setup ()
	{
		// Overrides the base method to forcibly initialize the BoxCollider with appropriate values
		_width = 1;
		_height = 2;
		_collider.center = Vector3.zero;
		_collider.size = smallCollision ? new Vector3(_width - .5f, _height - .5f, 1f) : new Vector3(_width, _height, 1f);
	}
}
