/*
 * Tutorial prop that saves its rotation along with the base data and frees itself at level start
 * once the tower's tutorial is complete.
 */
using System.IO;
using UnityEngine;

public class TutorialElement : SaveableObject
{
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		SerializeQuaternion(transform.rotation,writer);
	}
	
	public override void DeserializeData (ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData (reader, version, levelMatrix);
		
		// Read back in the same order that SerializeData writes it.
		_transform.rotation = DeserializeQuaternion(reader);
	}
	
	public override void OnLevelStarted (int startIndex)
	{
		base.OnLevelStarted (startIndex);
		if(GameState.currentTower.tutorialComplete)
			Free();
	}
}
