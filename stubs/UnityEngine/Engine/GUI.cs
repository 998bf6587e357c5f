// Stand-in for Unity's immediate-mode GUI (UnityEngine), for running the game off-engine: OnGUI code runs, but nothing is
// drawn and no one can press its buttons.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
	}
}
