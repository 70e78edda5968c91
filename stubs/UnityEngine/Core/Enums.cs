// Stand-in for Unity 4.x's SendMessageOptions, Space and PrimitiveType (UnityEngine).

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}

	public enum PrimitiveType
	{
		Cube = 3
	}
}
