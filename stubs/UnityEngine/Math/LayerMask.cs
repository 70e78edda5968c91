// Stand-in for Unity 4.x's LayerMask (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// Bit mask of layers (bit n is layer n), used as an int.
	/// </summary>
	public struct LayerMask
	{
		private int _mask;

		public int value
		{
			get { return _mask; }
			set { _mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask._mask;
		}

		public static implicit operator LayerMask(int mask)
		{
			LayerMask m = new LayerMask();
			m._mask = mask;
			return m;
		}
	}
}
