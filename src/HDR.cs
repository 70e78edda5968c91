using UnityEngine;

/// <summary>
/// Screen exposure effect that follows the player: the view adapts darker inside caves, takes a
/// water tint while the player is underwater and flashes on damage. Player calls the Enter/Exit
/// methods on changes and Update every frame; the values go to the shaders as globals.
/// </summary>
public class HDR
{
	public const float caveExposure = 0.6f;
	public const float waterExposure = 0.85f;
	
	/// <summary>
	/// Exposure change per second while adapting.
	/// </summary>
	public const float adaptSpeed = 1.5f;
	
	/// <summary>
	/// The damage flash starts at 1 and fades out in this many seconds.
	/// </summary>
	public const float damageDuration = 0.3f;
	
	protected static bool _inCave;
	protected static bool _inWater;
	protected static float _exposure = 1f;
	protected static float _water;
	protected static float _damage;
	
	/// <summary>
	/// The level's block lighting (set by TowerManagerBase with Init).
	/// </summary>
	public static LightingTexture lightTexture { get; set; }
	
	/// <summary>
	/// Resets the effect for a newly built level.
	/// </summary>
	public static void Init(Transform parent, BlockCollection blocks)
	{
		_inCave = false;
		_inWater = false;
		_exposure = 1f;
		_water = 0f;
		_damage = 0f;
		Apply(Vector3.zero);
	}
	
	public static void Update(Vector3 position)
	{
		float target = 1f;
		if (_inCave)
		{
			target = caveExposure;
		}
		else if (_inWater)
		{
			target = waterExposure;
		}
		
		float step = adaptSpeed * Time.deltaTime;
		_exposure = Toward(_exposure, target, step);
		_water = Toward(_water, _inWater ? 1f : 0f, step);
		_damage = Mathf.Max(0f, _damage - Time.deltaTime / damageDuration);
		Apply(position);
	}
	
	public static void EnterCave()
	{
		_inCave = true;
	}
	
	public static void ExitCave()
	{
		_inCave = false;
	}
	
	public static void EnterWater()
	{
		_inWater = true;
	}
	
	public static void ExitWater()
	{
		_inWater = false;
	}
	
	public static void Damage()
	{
		_damage = 1f;
	}
	
	protected static float Toward(float value, float target, float step)
	{
		return value < target ? Mathf.Min(value + step, target) : Mathf.Max(value - step, target);
	}
	
	protected static void Apply(Vector3 position)
	{
		Shader.SetGlobalFloat("_HDRExposure", _exposure);
		Shader.SetGlobalFloat("_HDRWater", _water);
		Shader.SetGlobalFloat("_HDRDamage", _damage);
		Shader.SetGlobalVector("_HDRFocus", position);
	}
}
