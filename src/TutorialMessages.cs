/*
 * Holds five message arrays and returns them by index; any index other than 0 to 3, negative ones
 * included, returns message4.
 */
using System;

[Serializable]
public class TutorialMessages
{
	public const int messageCount = 5;
	
	public string[] message0;
	public string[] message1;
	public string[] message2;
	public string[] message3;
	public string[] message4;
	
	public string[] this[int i] {
		get {
			switch (i) {
			case 0:
				return message0;					
			case 1:
				return message1;					
			case 2:
				return message2;					
			case 3:
				return message3;					
			default:
				return message4;
			}
		}
	}
	
	public bool empty {
		get {
			// Only message0 is checked: the set counts as empty when message0 has no entries,
			// whatever the other arrays hold.
			if (message0.Length > 0) {
				return false;
			}
			
			return true;
		}
	}
}
