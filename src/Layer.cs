/// <summary>
/// Older names for three of the project's layers, kept by the classes that compare against them
/// (Boulder, BonusManager); the numbers are those of CollisionLayers. Player is the layer of the
/// creatures walking the level, whose Enemy a boulder kills; SmallDynamicEvents that of the small
/// breakable objects (DamagingObject); Gui3D that of the bonus level's bars, ground the penguin
/// runs on (Platform, in its platformMask; the HUD keeps UI).
/// </summary>
public enum Layer
{
	Player = CollisionLayers.Enemy,
	SmallDynamicEvents = CollisionLayers.Destructible,
	Gui3D = CollisionLayers.Platform
}
