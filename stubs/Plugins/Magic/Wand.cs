// Stand-in for Magic.Wand (a device share sheet; plain).
using UnityEngine;

namespace Magic
{
	/// <summary>
	/// Sharing. There is no share sheet: the URL is opened.
	/// </summary>
	public static class Wand
	{
		public static void OpenShare(string url)
		{
			Application.OpenURL(url);
		}
	}
}
