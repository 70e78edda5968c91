// Stand-in for the GameAnalytics Unity SDK's GA_Debug (an analytics service, plain).
using System.Collections;
using UnityEngine;

/// <summary>
/// Error reports taken from the engine's log, queued in GA_Queue.
/// </summary>
public class GA_Debug
{
	public bool SubmitErrors;
	public bool SubmitErrorStackTrace;
	/// <summary>
	/// Kept only: no system information is gathered.
	/// </summary>
	public bool SubmitErrorSystemInfo;

	/// <summary>
	/// A log callback (Application.RegisterLogCallback): when SubmitErrors is on, queues errors and
	/// exceptions, with the stack trace when SubmitErrorStackTrace is on.
	/// </summary>
	public void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (!SubmitErrors || (type != LogType.Error && type != LogType.Exception))
		{
			return;
		}
		Hashtable item = new Hashtable();
		item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Severity], type.ToString());
		item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Message], SubmitErrorStackTrace ? logString + " " + stackTrace : logString);
		GA_Queue.AddItem(item, GA_Submit.CategoryType.GA_Error, false);
	}
}
