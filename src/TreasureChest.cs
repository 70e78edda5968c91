/*
 * Collectible chest that serializes a treasure id, treasure data and a 32-character id.
 * LoadTreasures builds a shared map from id to Treasure out of the prefabs in the Treasures
 * resource folder. On load, the chest reads its fields, appears opened if the tower records it as
 * opened, and swaps its treasure for id 1 when the reward it holds is already unlocked. Banking
 * moves it to another layer and gives it collectedMaterial.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class TreasureChest : BankableObject
{
	public const string treasuresDirectory = "Treasures";
	
	public Transform box;
	public Transform lid;
	public Material collectedMaterial;
	public GameObject wireFrame;
	
	[HideInInspector]
	[SerializeField]
	public int treasureId;
	
	[SerializeField]
	[HideInInspector]
	public int treasureData;
	
	[SerializeField]
	[HideInInspector]
	protected string _id;
	
	protected MeshRenderer _boxRenderer;
	protected MeshRenderer _lidRenderer;
	
	public static Dictionary<int,Treasure> treasures {get; protected set;}
	
	public static void LoadTreasures()
	{
		// Loads only once; a non-empty map returns early.
		if(treasures != null && treasures.Count > 0) return;
		
		treasures = new Dictionary<int, Treasure>();
		var loaded = Resources.LoadAll(treasuresDirectory);
		for(int i = 0; i < loaded.Length; ++i)
		{
			Treasure t = (loaded[i] as GameObject).GetComponent<Treasure>();
			if(!t) Debug.Log(loaded[i].name + " is not a treasure");
			else
			{
				// The duplicate is logged before Add, which throws on an existing key.
				if(treasures.ContainsKey(t.id)) Debug.Log("duplicate id " + t.id + " on " + t.name);
				treasures.Add(t.id, t);
			}
		}
	}
	
	public override byte versionNumber{ get{ return (byte)Mathf.Max(base.versionNumber, 5); } }
	public string id{ get{ return _id; } }
	public Treasure treasure{ get{ return treasures[treasureId]; } }
	
	protected override void Awake ()
	{
		base.Awake ();
		_boxRenderer = box.renderer as MeshRenderer;
		_lidRenderer = lid.renderer as MeshRenderer;
	}
	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		writer.Write(treasureId);
		writer.Write(treasureData);
		
		// An empty id or one of the wrong length is replaced with a fresh one before writing,
		// since the reader always takes exactly 32 bytes.
		if(string.IsNullOrEmpty(_id) || _id.Length != 32)
		{
			GenerateId();
		}
		
		for(int i = 0; i < _id.Length; ++i)
		{
			// Writes one byte per character; generated ids are hex digits, so each character fits.
			writer.Write((byte)_id[i]);
		}
	}
	
	public override void DeserializeData (ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData (reader, version, levelMatrix);
		treasureId = reader.ReadInt32();
		// Ids 7 and 100 through 999 are mapped to 1000 on load.
		if(treasureId == 7 || (treasureId >= 100 && treasureId < 1000)) treasureId = 1000;
		treasureData = reader.ReadInt32();
		StringBuilder builder = new StringBuilder(32);
		for(int i = 0; i < 32; ++i)
		{
			builder.Append((char)reader.ReadByte());
		}
		_id = builder.ToString();
		LoadTreasures();
		// The opened state comes from the tower's record for this id, so ids must stay the same
		// across saves.
		var opened = GameState.currentTower.GetTreasureChestOpened(id);
		SetOpened(opened);
		box.gameObject.layer = 17;
		lid.gameObject.layer = 17;
		_transform.localScale = Vector3.one;
		
		// t is fetched before any replacement below, so every check uses the loaded treasure's
		// type, not id 1.
		var t = treasure;
		if(t.type == TreasureType.KAMCORD)
		{
			// A recording reward becomes id 1 when recording is unsupported or already unlocked.
			if(!GRVideoRecording.recordingSupported || ProgressKeeper.recordingUnlocked)
			{
				treasureId = 1;
			}
		}
		if(t.type == TreasureType.POWERUP)
		{
			PowerupTreasure pt = t as PowerupTreasure;
			bool replace = false;
			switch(pt.powerupType)
			{
				case PowerupType.ARTIFACT_RADAR:
					replace = ProgressKeeper.artifactRadarsUnlocked;
					break;
				case PowerupType.COIN_MAGNET:
					replace = ProgressKeeper.coinMagnetsUnlocked;
					break;
				case PowerupType.POWER_BEAK:
					replace = ProgressKeeper.powerBeaksUnlocked;
					break;
			}
			// A powerup reward that is already unlocked is swapped for id 1.
			if(replace) treasureId = 1;
		}
		
		if(t.type == TreasureType.CONTINUE && ProgressKeeper.continuesUnlocked)
			treasureId = 1;
	}
	
	public override void Grab()
	{
		base.Grab();
		SFXManager.PlaySound("chest", false);
	}
	
	public override void Bank ()
	{
		base.Bank ();
		box.gameObject.layer = 31;
		lid.gameObject.layer = 31;
		_boxRenderer.sharedMaterial = collectedMaterial;
		_lidRenderer.sharedMaterial = collectedMaterial;
	}
	
	public void SetId(string newId)
	{
		// Rejects anything that isn't exactly 32 characters and leaves the id unchanged.
		if(string.IsNullOrEmpty(newId) || newId.Length != 32)
		{
			Debug.LogWarning("Wrong Id Length");
			return;
		}
		_id = newId;
	}
	
	public void GenerateId()
	{
		Guid id = System.Guid.NewGuid();
		StringBuilder builder = new StringBuilder(32);
		
		byte[] data = id.ToByteArray();
		// 16 GUID bytes at two hex digits each give the 32-character id.
		for(int i = 0; i < data.Length; ++i)
		{
			builder.AppendFormat("{0:x2}",data[i]);
		}
		_id = builder.ToString();
	}
	
	protected void SetOpened(bool open)
	{
		// An opened chest loses its collider and its box and shows only the wireframe.
		collider.enabled = !open;
		box.gameObject.SetActive(!open);
		wireFrame.SetActive(open);
	}
}
