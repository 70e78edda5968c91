using UnityEngine;

namespace ChartboostSDK
{
		/// <summary>
		/// Defines the behavior of the status bar when the Chartboost interstitial is closed. 
		/// </summary>
	public enum CBStatusBarBehavior {
		
		/// <summary>
		/// Ignore will not modify the app's current behavior at all, affecting certain iOS versions.
		/// </summary>
		Ignore = 0,
		
		/// <summary>
		/// RespectButtons will hide the status bar until a button is pressed.
		/// </summary>
		RespectButtons = 1,
		
		/// <summary>
		/// Respect will hide the status bar.
		/// </summary>
		Respect = 2
	}
	
	/// <summary>
	/// Kinds of level data that can be reported.
	/// </summary>
	public enum CBLevelType {
		
		/// <summary>
		/// The highest level the user has reached in the game. 
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		
		/// <summary>
		/// Which area/chapter in the game is currently loaded.
		/// </summary>
		CURRENT_AREA = 2,
		
		/// <summary>
		/// User’s level within an MMO.
		/// </summary>
		CHARACTER_LEVEL = 3,
		
		/// <summary>
		/// Provide whatever other information is appropriate for the continuity of your game’s story.
		/// </summary>
		OTHER_SEQUENTIAL = 4,
		
		/// <summary>
		/// Provide whatever other information is appropriate for categorizing game players.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5
	};

}
