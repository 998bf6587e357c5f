// Stand-in for Unity's TouchScreenKeyboard (UnityEngine), for running the game off-engine: there is no on-screen
// keyboard; an opened one keeps its text and stays open until closed (no one presses its Done key here).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	public sealed class TouchScreenKeyboard
	{
		string mText;

		TouchScreenKeyboard(string iText)
		{
			mText = iText ?? "";
			active = true;
		}

		// Whether the text line above the keyboard is hidden.
		public static bool hideInput { get; set; }

		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return new TouchScreenKeyboard(text); }

		public string text { get { return mText; } set { mText = value ?? ""; } }
		public bool active { get; set; }
		public bool done { get { return false; } }
	}
}
