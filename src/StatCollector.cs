/*
 * Keeps a growing list of gameplay events, each holding a snapshot of every stat, saves it through
 * PlayerPrefs, and exports it as readable text or CSV under the app's persistent data path.
 * LoadProgress creates the list, so it must run before any recording, saving or export. The
 * recording calls do nothing while statsEnabled is false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class StatCollector {
	public const string eventCountKey = "statEventCount";
	
	public const string textFilePath = "/stats_text.txt";
	public const string csvFilePath = "/stats_csv.csv";
	
	public bool statsEnabled;
	
	public List<StatEvent> statEvents { get; protected set; }
	
	public void SaveProgress() {
		PlayerPrefs.SetInt(eventCountKey, statEvents.Count);
		
		for(int i = 0; i < statEvents.Count; i++) {
			statEvents[i].SaveProgress(i);
		}
	}
	
	public void LoadProgress() {
		// A missing count reads as 0 and gives an empty list; the 10 extra slots of capacity leave
		// room for new events.
		int numEvents = PlayerPrefs.GetInt(eventCountKey);
		statEvents = new List<StatEvent>(numEvents + 10);
		
		for(int i = 0; i < numEvents; i++) {
			statEvents.Add(new StatEvent(i));
		}
	}
	
	public void FinishCurrentTower() {
		if(!statsEnabled)
			return;
		
		// A level event needs both a current world and a current tower, because CurrentTowerIndex
		// reads both.
		if(GameState.currentWorld == null || GameState.currentTower == null)
			return;
		
		string name = GameState.currentTower.displayName;
		int ind = CurrentTowerIndex();
		statEvents.Add(new StatEvent(StatEventType.FINISH_LEVEL, name, ind));
	}
	
	public void FailCurrentTower() {
		if(!statsEnabled)
			return;
		
		if(GameState.currentWorld == null || GameState.currentTower == null)
			return;
		
		string name = GameState.currentTower.displayName;
		int ind = CurrentTowerIndex();
		statEvents.Add(new StatEvent(StatEventType.FAIL_LEVEL, name, ind));
	}
	
	public void GateUnlocked(string id) {
		if(!statsEnabled)
			return;
		
		// Gate and clothing-package events have no number of their own, so they store 0.
		statEvents.Add(new StatEvent(StatEventType.GATE, id, 0));
	}
	
	public void PurchaseClothingPackage(string name) {
		if(!statsEnabled)
			return;
		
		statEvents.Add(new StatEvent(StatEventType.CLOTHING_PACKAGE, name, 0));
	}
	
	public string SaveToReadableText() {
		StringBuilder sb = new StringBuilder();
		for(int i = 0; i < statEvents.Count; i++) {
			statEvents[i].ToReadableText(sb, i);
			
			if(i < statEvents.Count - 1) {
				sb.Append(System.Environment.NewLine);
			}
		}
			
		string path = Application.persistentDataPath + textFilePath;
		// Overwrites any earlier export and returns the full path it wrote.
		File.WriteAllText(path, sb.ToString());
		
		return path;
	}
	
	public string SaveToCSVFile() {
		StringBuilder sb = new StringBuilder();
		sb.Append("Index,Type,Name,Value");
		// Adds one header column per stat, in StatType numeric order, which is the same order
		// StatEvent uses to store its stats.
		for(int i = 0; i < StatEvent.statCount; i++) {
			sb.Append(",");
			sb.Append(Stat.TypeDescription((StatType)i));
		}
		
		sb.Append(System.Environment.NewLine);
		
		for(int i = 0; i < statEvents.Count; i++) {
			statEvents[i].ToCSVText(sb, i);
			
			if(i < statEvents.Count - 1) {
				sb.Append(System.Environment.NewLine);
			}
		}
			
		string path = Application.persistentDataPath + csvFilePath;
		File.WriteAllText(path, sb.ToString());
		
		return path;
	}
	
	/// <summary>
	/// Turns world and tower into one running level number by adding the tower counts of all
	/// earlier worlds; e.g. worlds of 5 and 8 towers, world index 2 and tower index 3 give 5+8+3 =
	/// 16.
	/// </summary>
	protected int CurrentTowerIndex() {
		int ind = 0;
		for(int i = 0; i < GameState.currentWorld.index; i++) {
			ind += ProgressKeeper.worldRegistry[i].towers.Length;
		}
		ind += GameState.currentTower.index;
		
		return ind;
	}
}
