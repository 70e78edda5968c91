// Stand-in for the GameAnalytics Unity SDK's GA_Queue (an analytics service, plain: nothing is sent).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The local queue of messages. ForceSubmit empties it without sending anything.
/// </summary>
public static class GA_Queue
{
	/// <summary>
	/// One queued message.
	/// </summary>
	public class Item
	{
		public GA_Submit.CategoryType Type;
		public Hashtable Parameters;
	}

	/// <summary>
	/// Not SDK API: the messages queued and not yet submitted.
	/// </summary>
	public static readonly List<Item> Items = new List<Item>();

	/// <summary>
	/// Queues a message, stamped with the custom user id when one is set. stack (merge repeats)
	/// is not done: every message is kept.
	/// </summary>
	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack)
	{
		if (GA.SettingsGA.CustomUserID != null)
		{
			parameters[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.UserID]] = GA.SettingsGA.CustomUserID;
		}
		Item item = new Item();
		item.Type = type;
		item.Parameters = parameters;
		Items.Add(item);
	}

	/// <summary>
	/// Submits the queue: it is emptied and nothing is sent.
	/// </summary>
	public static void ForceSubmit()
	{
		Items.Clear();
	}
}
