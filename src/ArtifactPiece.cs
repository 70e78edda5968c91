/*
 * Collectible artifact piece with a persistent 32-character id. When loaded, it asks the current
 * tower whether that id was already collected and shows either a spinning, grabbable piece or an
 * inert wireframe.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class ArtifactPiece : BankableObject 
{
	public Transform piece;
	public GameObject wireFrame;
	
	[SerializeField]
	[HideInInspector]
	protected string _id;
	
	public string id { get { return _id; } }
	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		
		// One byte is written per character, so the id must be 32 characters. A missing or
		// wrong-length id is replaced before writing.
		if(string.IsNullOrEmpty(_id) || _id.Length != 32)
			GenerateId();
		
		for(int i = 0; i < _id.Length; i++)
			writer.Write((byte)_id[i]);
	}
	
	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
		
		StringBuilder sb = new StringBuilder(32);
		// Reads back the fixed 32 bytes that SerializeData writes.
		for(int i = 0; i < 32; i++)
			sb.Append((char)reader.ReadByte());
		_id = sb.ToString();
		
		bool collected = GameState.currentTower.GetArtifactPieceCollected(id);
		SetBanked(collected);
		
		if(!collected && UIArtifactFinder.instance != null)
			UIArtifactFinder.instance.AddArtifact(_transform);
		
		piece.gameObject.layer = 17;
		_transform.localScale = Vector3.one;
	}
	
	public override void Grab()
	{
		base.Grab();
		SFXManager.PlaySound("artifact", false, 0, 0, true);
	}
	
	void Update() 
	{
		piece.Rotate(new Vector3(50, 120, 90) * Time.deltaTime);
	}
	
	public void SetId(string newId)
	{
		if(string.IsNullOrEmpty(newId) || newId.Length != 32)
		{
			Debug.LogWarning("Wrong Id Length");
			return;
		}
		
		_id = newId;
	}
	
	public void GenerateId()
	{
		System.Guid guid = System.Guid.NewGuid();
		
		StringBuilder sb = new StringBuilder(32);
		byte[] ba = guid.ToByteArray();
		// A GUID has 16 bytes, and each becomes two lowercase hex digits, giving the 32 characters
		// an id needs.
		for(int i = 0; i < ba.Length; i++)
			sb.AppendFormat("{0:x2}", ba[i]);
		
		_id = sb.ToString();
	}
	
	protected void SetBanked(bool banked)
	{
		// A banked piece has no collider and shows only its wireframe.
		collider.enabled = !banked;
		piece.gameObject.SetActive(!banked);
		wireFrame.SetActive(banked);
	}
}
