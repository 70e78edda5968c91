using System;
using UnityEngine;

/// <summary>
/// An easing curve picked in the inspector, handed to GoKitLite as its ease function.
/// </summary>
[Serializable]
public class SerializedGoKitEasing
{
	/// <summary>
	/// The curves GoKitLiteEasing offers. Linear gives no function, which GoKitLite runs linearly.
	/// </summary>
	public enum Easing
	{
		Linear,
		QuadraticEaseIn,
		QuadraticEaseOut,
		QuadraticEaseInOut,
		CubicEaseOut,
		CubicEaseInOut,
		QuinticEaseInOut,
		BackEaseOut,
		BounceEaseOut
	}
	
	public Easing easing = Easing.QuadraticEaseOut;
	
	public Func<float, float, float> function
	{
		get
		{
			switch (easing)
			{
				case Easing.QuadraticEaseIn:
					return GoKitLiteEasing.Quadratic.EaseIn;
				case Easing.QuadraticEaseOut:
					return GoKitLiteEasing.Quadratic.EaseOut;
				case Easing.QuadraticEaseInOut:
					return GoKitLiteEasing.Quadratic.EaseInOut;
				case Easing.CubicEaseOut:
					return GoKitLiteEasing.Cubic.EaseOut;
				case Easing.CubicEaseInOut:
					return GoKitLiteEasing.Cubic.EaseInOut;
				case Easing.QuinticEaseInOut:
					return GoKitLiteEasing.Quintic.EaseInOut;
				case Easing.BackEaseOut:
					return GoKitLiteEasing.Back.EaseOut;
				case Easing.BounceEaseOut:
					return GoKitLiteEasing.Bounce.EaseOut;
				default:
					return null;
			}
		}
	}
}
