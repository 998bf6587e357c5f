// Stand-in for Unity's Debug (UnityEngine), for running the game off-engine: log lines go to standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object sLock = new object();

		static void Write(string iKind, object iMessage)
		{
			string aText = iMessage == null ? "Null" : iMessage.ToString();
			lock (sLock)
			{
				Console.Error.WriteLine(iKind.Length == 0 ? aText : iKind + ": " + aText);
			}
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
	}
}
