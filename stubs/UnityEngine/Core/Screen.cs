// Stand-in for Unity 4.x's Screen and SystemInfo (UnityEngine).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>The screen size in pixels, set by the host (EngineHost.SetScreen); 960x640 at first.</summary>
	public static class Screen
	{
		internal static int _width = 960;
		internal static int _height = 640;

		public static int width
		{
			get { return _width; }
		}

		public static int height
		{
			get { return _height; }
		}

		internal static void Reset()
		{
			_width = 960;
			_height = 640;
		}
	}

	public static class SystemInfo
	{
		/// <summary>A fixed id for this machine and user.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
