/*
 * Holds a penguin's name, hat and shirt numbers and converts them to and from a string-keyed
 * dictionary used for JSON.
 */
using System;
using System.Collections.Generic;

public class GRPlayerPenguinData
{
	public int penguinHat = 0;
	public int penguinShirt = 0;
	public string penguinName = string.Empty;
	
	public GRPlayerPenguinData()
	{}
	
	/// <summary>
	/// A null dictionary or missing keys keep the defaults. Hat and shirt go through ToString and
	/// Int32.Parse, which throws on non-numeric text.
	/// </summary>
	public GRPlayerPenguinData(Dictionary<string, object> dict)
	{
		if (dict == null) return;

		if (dict.ContainsKey("penguinName")) penguinName = dict["penguinName"].ToString();
		if (dict.ContainsKey("penguinHat")) penguinHat = Int32.Parse(dict["penguinHat"].ToString());
		if (dict.ContainsKey("penguinShirt")) penguinShirt = Int32.Parse(dict["penguinShirt"].ToString());
	}

	public Dictionary<string, object> GetJsonDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object> { {
			"penguinName", penguinName }, {
			"penguinHat", penguinHat }, {
			"penguinShirt", penguinShirt }
		};
		return dict;
	}
}
