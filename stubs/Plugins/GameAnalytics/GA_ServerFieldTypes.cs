// Stand-in for the GameAnalytics Unity SDK's GA_ServerFieldTypes (an analytics service, plain).
using System.Collections.Generic;

/// <summary>
/// The message fields and the key each has in a queued message.
/// </summary>
public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		UserID,
		EventID,
		Value,
		Area,
		X,
		Y,
		Z,
		Message,
		Severity,
		Gender,
		Birth_year,
		Friend_Count,
		Ios_id,
		Android_id,
		AndroidAdID,
		Platform,
		Device,
		Os,
		OsVersion,
		Sdk,
		InstallPublisher,
		InstallSite,
		InstallCampaign,
		InstallAdgroup,
		InstallAd,
		InstallKeyword,
		FacebookID
	}

	public static Dictionary<FieldType, string> Fields = NewFields();

	/// <summary>
	/// Each field's key is its name in lower case, e.g. OsVersion is "osversion".
	/// </summary>
	private static Dictionary<FieldType, string> NewFields()
	{
		Dictionary<FieldType, string> fields = new Dictionary<FieldType, string>();
		foreach (FieldType field in System.Enum.GetValues(typeof(FieldType)))
		{
			fields.Add(field, field.ToString().ToLowerInvariant());
		}
		return fields;
	}
}
