/*
 * Level object that saves a penguin outfit as three ints after the base data and shows groups of
 * tutorial messages in speech bubbles. On level start it frees itself if the tower's tutorial is
 * done. Otherwise it registers with the manager and resets the group counter. Each message's
 * finish callback shows the next one, and when a group runs out the counter advances and the
 * stored callback runs.
 */
using UnityEngine;
using System.IO;

public class TutorialSign : SaveableObject
{
	public int		hat = 0;
	public int		shirt = 0;
	public int		accessory = 0;
	public Mannequin	penguin;
	
	protected int			_messagesShown = 0;
	protected int			_currentMessage = 0;
	protected bool			_shown = false;
	protected TutorialMessages	_messages;
	protected System.Action		_onFinish;

	
	public override void SerializeData(BinaryWriter writer)
	{
		base.SerializeData(writer);
		writer.Write(hat);
		writer.Write(shirt);
		writer.Write(accessory);
	}

	public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
	{
		base.DeserializeData(reader, version, levelMatrix);
		hat = reader.ReadInt32();
		shirt = reader.ReadInt32();
		accessory = reader.ReadInt32();
	}
	
	public override void OnLevelStarted (int startIndex)
	{
		base.OnLevelStarted(startIndex);
		
		if (GameState.currentTower.tutorialComplete)
		{
			Free();
			return;
		}
		
		ManagerBase.instance.RegisterTutorialSign(this);
		_messagesShown = 0;
	}
	
	public void ShowSpeechBubble(TutorialMessages messages, System.Action callback)
	{
		_shown = true;
		_messages = messages;
		_onFinish = callback;
		_currentMessage = 0;
		ShowNextMessage();
	}
	
	protected void ShowNextMessage()
	{
		// At most five groups are shown. The _messagesShown check comes first, so the indexer is
		// not read once five groups have been shown.
		if (_messagesShown >= 5 || _currentMessage >= _messages[_messagesShown].Length)
		{
			_messagesShown++;
			_shown = false;
			if (_onFinish != null)
			{
				_onFinish();
			}
			return;
		}
		
		UITutorialManager.instance.ShowMessage(_messages[_messagesShown][_currentMessage], new Vector2(0.5f, 0.7f), new System.Action(ShowNextMessage));
		_currentMessage++;
	}
}
