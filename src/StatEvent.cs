/*
 * Records one gameplay event (finishing or failing a level, opening a gate, or buying a clothing
 * package) with a name, a number and a snapshot of all 47 stats. It writes the event to
 * PlayerPrefs or as report lines in text or CSV. The index constructor restores an event saved
 * under that index; the other constructor captures the live stats at the moment of the call.
 */
using System.Text;
using System;
using UnityEngine;

public class StatEvent {
	public const string statTypeKey = "statType_";
	public const string nameKey = "statName_";
	public const string valueKey = "statValue_";
	/// <summary>
	/// Stats are built by casting each index below this count to StatType; Stat.TypeDescription
	/// labels 47 types.
	/// </summary>
	public const int statCount = 47;
	
	public StatEvent(int ind) {
		LoadProgress(ind);
	}
	
	public StatEvent(StatEventType t, string n, int v) {
		type = t;
		name = n;
		value = v;
		
		stats = new Stat[statCount];
		for(int i = 0; i < stats.Length; i++) {
			stats[i] = new Stat((StatType)i);
			stats[i].RecordValue();
		}
	}
	
	public StatEventType type { get; protected set; }
	public string name { get; protected set; }
	public int value { get; protected set; }
	public Stat[] stats { get; protected set; }
	
	/// <summary>
	/// Event fields use "&lt;prefix&gt;&lt;index&gt;" keys and each stat adds ":&lt;stat&gt;", so
	/// events saved at indices 0 to n-1 reload from the same indices.
	/// </summary>
	public void SaveProgress(int ind) {
		PlayerPrefs.SetInt(statTypeKey + ind, (int)type);
		PlayerPrefs.SetString(nameKey + ind, name);
		PlayerPrefs.SetInt(valueKey + ind, value);
		
		for(int i = 0; i < stats.Length; i++) {
			this.stats[i].SaveProgress(ind, i);
		}
	}
	
	public void LoadProgress(int ind) {
		type = (StatEventType)PlayerPrefs.GetInt(statTypeKey + ind);
		name = PlayerPrefs.GetString(nameKey + ind);
		value = PlayerPrefs.GetInt(valueKey + ind);
		
		stats = new Stat[statCount];
		for(int i = 0; i < stats.Length; i++) {
			stats[i] = new Stat((StatType)i);
			stats[i].LoadProgress(ind, i);
		}
	}
	
	/// <summary>
	/// Appends a header such as "3: Finished Level 16: &lt;tower name&gt;", then one tab-indented
	/// "Label: value" line per stat. No newline follows the last line, so the caller controls the
	/// separators.
	/// </summary>
	public void ToReadableText(StringBuilder sb, int ind) {
		sb.Append(ind + ": ");
		
		switch(type) {
		case StatEventType.FINISH_LEVEL:
			sb.Append("Finished Level " + value + ": " + name);
			break;
		case StatEventType.FAIL_LEVEL:
			sb.Append("Failed Level " + value + ": " + name);
			break;
		case StatEventType.GATE:
			sb.Append("Opened gate " + name);
			break;
		case StatEventType.CLOTHING_PACKAGE:
			sb.Append("Bought clothing package " + name);
			break;
		}
		
		sb.Append(Environment.NewLine);
		
		for(int i = 0; i < stats.Length; i++) {
			sb.Append("\t");
			sb.Append(stats[i].description);
			
			if(i < stats.Length - 1) {
				sb.Append(Environment.NewLine);
			}
		}
	}
	
	/// <summary>
	/// Columns are index, type tag, name, value, then the 47 stat values, matching the header that
	/// SaveToCSVFile writes.
	/// </summary>
	public void ToCSVText(StringBuilder sb, int ind) {
		sb.Append(ind + ",");
		
		switch(type) {
		case StatEventType.FINISH_LEVEL:
			sb.Append("FINISHED_LEVEL,");
			break;
		case StatEventType.FAIL_LEVEL:
			sb.Append("FAILED_LEVEL,");
			break;
		case StatEventType.GATE:
			sb.Append("OPENED_GATE,");
			break;
		case StatEventType.CLOTHING_PACKAGE:
			sb.Append("CLOTHING_PACKAGE,");
			break;
		}
		
		sb.Append(name + ",");
		sb.Append(value + ",");
		
		for(int i = 0; i < stats.Length; i++) {
			sb.Append(stats[i].value);
			
			if(i < stats.Length - 1) {
				sb.Append(",");
			}
		}
	}
}
