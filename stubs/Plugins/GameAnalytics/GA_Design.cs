// Stand-in for the GameAnalytics Unity SDK's GA_Design (an analytics service, plain).
using System.Collections;
using UnityEngine;

/// <summary>
/// Design events, queued in GA_Queue with the custom area when one is set.
/// </summary>
public class GA_Design
{
	public void NewEvent(string eventName)
	{
		GA_Queue.AddItem(NewItem(eventName, null), GA_Submit.CategoryType.GA_Event, false);
	}

	public void NewEvent(string eventName, float? eventValue, Vector3 trackPosition)
	{
		Hashtable item = NewItem(eventName, eventValue);
		item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.X], trackPosition.x);
		item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Y], trackPosition.y);
		item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Z], trackPosition.z);
		GA_Queue.AddItem(item, GA_Submit.CategoryType.GA_Event, false);
	}

	private Hashtable NewItem(string eventName, float? eventValue)
	{
		Hashtable item = new Hashtable();
		item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName);
		if (eventValue.HasValue)
		{
			item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Value], eventValue.Value);
		}
		if (GA.SettingsGA.CustomArea != null)
		{
			item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Area], GA.SettingsGA.CustomArea);
		}
		return item;
	}
}
