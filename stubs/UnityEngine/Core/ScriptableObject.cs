// Stand-in for Unity 4.x's ScriptableObject and TextAsset (UnityEngine).
using System.Text;

namespace UnityEngine
{
	/// <summary>A data asset; Resources.Load fills it from JSON.</summary>
	public class ScriptableObject : Object
	{
	}

	/// <summary>A .bytes or .txt file under Resources.</summary>
	public class TextAsset : Object
	{
		internal byte[] _bytes = new byte[0];

		public byte[] bytes
		{
			get { return _bytes; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(_bytes); }
		}
	}
}
