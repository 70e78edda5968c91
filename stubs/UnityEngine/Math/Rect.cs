// Stand-in for Unity 4.x's Rect (UnityEngine).
namespace UnityEngine
{
	/// <summary>
	/// 2D rectangle from its corner (x, y) and its size.
	/// </summary>
	public struct Rect
	{
		private float _x;
		private float _y;
		private float _width;
		private float _height;

		public Rect(float left, float top, float width, float height)
		{
			_x = left;
			_y = top;
			_width = width;
			_height = height;
		}

		public float x
		{
			get { return _x; }
			set { _x = value; }
		}

		public float y
		{
			get { return _y; }
			set { _y = value; }
		}

		public float width
		{
			get { return _width; }
			set { _width = value; }
		}

		public float height
		{
			get { return _height; }
			set { _height = value; }
		}
	}
}
