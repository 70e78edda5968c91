/*
 * Builds colon-joined design event names for gameplay events on a grid and sends them through the
 * GA API, with the grid cell as the position and an optional value. Every logger returns early
 * while blockLogs is true, which holds when either _blockLogs or disableSubmits is set. Attempt
 * numbers are capped at 20, and cells are clamped to a grid of 0 to 120 by 0 to 29. Initialize
 * runs once: it sets the device id as the user id, submits errors with stack traces but no system
 * info, and routes Unity log messages to the GA handler.
 */
using UnityEngine;

public class GRAnalyticsHeatMap
{
	public const string EVENT_FINISH_LEVEL = "FinishLevel";
	public const string EVENT_DEATH = "Death";
	public const string EVENT_STEP = "Step";
	public const string EVENT_JUMP = "Jump";
	public const string EVENT_DUCK = "Duck";
	public const string EVENT_CANCEL = "Cancel";
	public const string EVENT_DROP = "Drop";
	public const string EVENT_PICKUP = "Pickup";
	public const string EVENT_LOST = "Lost";
	
	public const string DEATH_TYPE_OBSTACLE = "Obstacle";
	public const string DEATH_TYPE_ENEMY = "Enemy";
	public const string DEATH_TYPE_WALL = "Wall";
	
	public const string DEATH_AREA_AIR = "Air";
	public const string DEATH_AREA_GROUND = "Ground";
	public const string DEATH_AREA_WATER = "Water";
	
	public const string DROP_TYPE_OBSTACLE = "Obstacle";
	public const string DROP_TYPE_DEATH = "Death";
	
	/// <summary>
	/// This field is public, so it can be set directly as well as through disableSubmits. Either
	/// way it also silences logging, through blockLogs.
	/// </summary>
	public static bool _disableSubmits = false;
	protected static bool _blockLogs = false;
	protected static bool _initialized = false;
	
	public static bool disableSubmits
	{
		get
		{
			return _disableSubmits;
		}
		
		set
		{
			_disableSubmits = value;
		}
	}
	
	public static bool blockLogs
	{
		get
		{
			return _blockLogs || _disableSubmits;
		}
		
		set
		{
			_blockLogs = value;
		}
	}
	
	public static void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		
		_initialized = true;
		GA.SettingsGA.SetCustomUserID(SystemInfo.deviceUniqueIdentifier);
		GA.API.Debugging.SubmitErrors = true;
		GA.API.Debugging.SubmitErrorStackTrace = true;
		GA.API.Debugging.SubmitErrorSystemInfo = false;
		Application.RegisterLogCallback(GA.API.Debugging.HandleLog);
	}
	
	public static void SetArea(string area)
	{
		GA.SettingsGA.SetCustomArea(area);
	}
	
	public static void LogDesignEvent(string eventName, Vector3 eventPosition, float? val = null)
	{
		if (blockLogs)
		{
			return;
		}

		GA.API.Design.NewEvent(eventName, val, eventPosition);
	}
	
	public static void LogGridEvent(string eventName, int x, int y, float? val = null)
	{
		if (blockLogs)
		{
			return;
		}

		// Artificial Bitmask max X
		x = Mathf.Clamp(x, 0, 120);
		// Artificial Bitmask max Y
		y = Mathf.Clamp(y, 0, 29);
		// Out-of-range cells pile up on the edge of the grid: x = 130, y = -4 is sent as (120, 0).
		LogDesignEvent(eventName, new Vector3(x, y, 0), val);
	}

	public static void LogFinishTower(string startingLives, int livesLost, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		// startingLives arrives as a string and becomes part of the name, while livesLost goes out
		// as the value.
		string eventName = EVENT_FINISH_LEVEL + ":" + startingLives;
		LogGridEvent(eventName, x, y, livesLost);
	}
	
	public static void LogDeath(int attempt, EnemyAnalyticType enemy, StateAnalyticType state, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		// The cap puts every attempt past 20 in one bucket, so attempt 35 with an enemy in the air
		// logs as Death:20:Enemy:Air.
		attempt = Mathf.Min(attempt, 20);
		string eventName = EVENT_DEATH + ":" + attempt+ ":" + EnemyToString(enemy) + ":" + StateToString(state);
		LogGridEvent(eventName, x, y);
	}
	
	public static void LogDrop(bool artifact, int coins, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		// The bool is appended as text, giving Drop:True or Drop:False, and the coin count is sent
		// as the event value.
		string eventName = EVENT_DROP + ":" + artifact;
		LogGridEvent(eventName, x, y, coins);
	}

	public static void LogPickup(bool artifact, int coins, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		string eventName = EVENT_PICKUP + ":" + artifact;
		LogGridEvent(eventName, x, y, coins);
	}
	
	public static void LogLost(bool artifact, int coins, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		string eventName = EVENT_LOST + ":" + artifact;
		LogGridEvent(eventName, x, y, coins);
	}
	
	public static void LogStep(int attempt, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		attempt = Mathf.Min(attempt, 20);
		LogGridEvent(EVENT_STEP + ":"  + attempt, x, y);	
	}
	
	public static void LogJump(int attempt, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		attempt = Mathf.Min(attempt, 20);
		LogGridEvent(EVENT_JUMP + ":" + attempt, x, y);
	}
	
	public static void LogDuck(int attempt, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		attempt = Mathf.Min(attempt, 20);
		LogGridEvent(EVENT_DUCK + ":" + attempt, x, y);
	}
	
	public static void LogCancel(int attempt, int x, int y)
	{
		if (blockLogs)
		{
			return;
		}

		attempt = Mathf.Min(attempt, 20);
		LogGridEvent(EVENT_CANCEL + ":" + attempt, x, y);
	}
	
	protected static string EnemyToString(EnemyAnalyticType type)
	{
		switch(type)
		{
		case EnemyAnalyticType.ENEMY:
			return DEATH_TYPE_ENEMY;
		case EnemyAnalyticType.OBSTACLE:
			return DEATH_TYPE_OBSTACLE;
		// Any value other than ENEMY or OBSTACLE is reported as Wall.
		default:
			return DEATH_TYPE_WALL;
		}
	}
	
	protected static string StateToString(StateAnalyticType type)
	{
		switch(type)
		{
		case StateAnalyticType.AIR:
			return DEATH_AREA_AIR;
		case StateAnalyticType.GROUND:
			return DEATH_AREA_GROUND;
		// Any value other than AIR or GROUND is reported as Water.
		default:
			return DEATH_AREA_WATER;
		}
	}
}
