/*
 * Wraps GRMiniJSON to convert between JSON text and dictionaries or lists.
 */
using System.Collections.Generic;

public class JsonUtils
{
	public static Dictionary<string, object> DictionaryFromJson(string json)
	{
		return GRMiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
	}

	/// <summary>
	/// Returns the array under the top-level "items" key, or an empty list when that key is absent.
	/// </summary>
	public static List<object> ListFromJson(string json)
	{
		Dictionary<string, object> dict = GRMiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (dict.ContainsKey("items"))
		{
			return dict["items"] as List<object>;
		}
		return new List<object>();
	}

	public static string DictionaryToJson(Dictionary<string, object> dict)
	{
		return GRMiniJSON.Json.Serialize(dict);
	}
}
