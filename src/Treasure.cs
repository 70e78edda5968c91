/*
 * Base bonus item whose display values are placeholders for subclasses to override. Show tweens
 * the object to collectOffset while it spins 360 degrees and shrinks to 0.75 over one second, then
 * passes itself and its data to the callback.
 */
using UnityEngine;

public class Treasure : MonoBehaviour, IBonusItem 
{
	public int id;
	
	public Vector3 collectOffset;
	
	public virtual string displayName{ get{ return string.Empty; } }
	public virtual string description{ get{ return string.Empty; } }
	public virtual Color color{ get{ return Color.cyan; } }
	public virtual Texture2D texture{ get {return null; } }
	public virtual Rect uvRect{ get{ return new Rect(0,0,1,1); } }
	public virtual TreasureType type{ get{ return TreasureType.NONE; } }
	public virtual int defaultData{ get{ return 0; } }
	public virtual bool showDescription{ get{ return true; } }
	public virtual bool shouldGenerateBonusData{ get{ return false; } }
	
	public virtual void Show (int data, System.Action<Treasure, int> callback)
	{
		
		var trans = transform;
		
		// The position and rotation tweens have no handlers; only the scale tween, started at the
		// same time with the same length, carries the callback.
		GoKitLite.instance.
		positionTo(trans,1,
			collectOffset,
			0,
			GoKitLiteEasing.Quadratic.EaseOut)
		.setCompletionHandler(null);
		
		GoKitLite.instance.
		rotationTo(trans,1,new Vector3(0,360,0),
			0,
			GoKitLiteEasing.Quadratic.EaseOut)
		.setCompletionHandler(null);
		
		GoKitLite.instance
		.scaleTo(trans, 1, new Vector3(0.75f, 0.75f, 0.75f)
			, 0
			, GoKitLiteEasing.Quadratic.EaseOut)
		.setCompletionHandler((tran)=>
			{
				if(callback != null) callback(this,data);
			});
	}
	
	public virtual void Collect (System.Action callback)
	{
		if(callback != null) callback();	
	}
	
	public virtual int GenerateData ()
	{
		// Returns defaultData unless a subclass overrides it.
		return defaultData;
	}
	
	public Treasure GetTreasure ()
	{
		return this;
	}
}
