/*
 * A treasure that, when collected, adds amount of the chosen powerup to ProgressKeeper, destroys
 * its own object, plays a sound and passes the callback to the base Treasure collection.
 */
using UnityEngine;
using System;

public class PowerupTreasure : Treasure
{
	public Texture2D image;
	public PowerupType powerupType;
	public int amount = 0;
	public string powerupName;
	public string powerupDescription;
	
	public override string displayName{ get{ return powerupName; } }
	public override string description{ get{ return powerupDescription; } }
	public override Color color{ get{ return Color.cyan; } }
	public override Texture2D texture{ get{ return image; } }
	public override TreasureType type { get{ return TreasureType.POWERUP; }}
	
	public override void Collect(Action callback)
	{
		// A type without a case adds nothing, but the object is still destroyed and collected.
		switch( powerupType )
		{
			case PowerupType.COIN_MAGNET:
				ProgressKeeper.AddCoinMagnets(amount);
				break;
			case PowerupType.POWER_BEAK:
				ProgressKeeper.AddPowerBeaks(amount);
				break;
			case PowerupType.ARTIFACT_RADAR:
				ProgressKeeper.AddArtifactRadars(amount);
				break;
		}
		Destroy(gameObject);
		SFXManager.PlaySound("collect_key");
		base.Collect (callback);
	}
}
