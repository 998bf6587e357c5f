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
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
	}
}
