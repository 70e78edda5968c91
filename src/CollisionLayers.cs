/// <summary>
/// Names Unity layer indices as constants, for layer checks or for masks such as 1 &lt;&lt;
/// CollisionLayers.Enemy. Unity sees only the numbers, so each must equal the index of the layer it
/// names. Indices 3, 5 to 7 and 25 to 28 have no name here.
/// </summary>
public class CollisionLayers
{
   public const int Default = 0;
   public const int TransparentFX = 1;
   public const int IgnoreRaycast = 2;
   public const int Water = 4;
   public const int Obstacle = 8;
   public const int Platform = 9;
   public const int Pickup = 10;
   public const int JumpPad = 11;
   public const int DestructiblePlatform = 12;
   public const int Penguin = 13;
   public const int CollapsiblePlatform = 14;
   public const int Destructible = 15;
   public const int Enemy = 16;
   public const int Artifact = 17;
   public const int Rope = 18;
   public const int CollectibleCollision = 19;
   public const int CoinBag = 20;
   public const int Magnet = 21;
   public const int Boulder = 22;
   public const int PhysicsObject = 23;
   public const int LightCollider = 24;
   public const int LightLayer = 29;
   public const int Background = 30;
   public const int UI = 31;
}
