// Stand-in for Unity 4.x's TouchScreenKeyboard and TouchScreenKeyboardType (UnityEngine).

namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1
	}

	/// <summary>An on-screen keyboard; the host types into the last one opened (EngineHost.SetKeyboard).</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard _current;

		internal string _text;
		internal bool _done;
		internal bool _active;

		/// <summary>
		/// Only text is kept; Unity hands the other arguments to the platform keyboard to set it
		/// up.
		/// </summary>
		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			_text = text;
			_active = true;
			_current = this;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return new TouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
		}

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}

		public bool done
		{
			get { return _done; }
		}

		public bool active
		{
			get { return _active; }
			set { _active = value; }
		}
	}
}
