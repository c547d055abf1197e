// Stand-in for UnityEngine.Debug: each message is one line on Console.Out.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object message) { Console.Out.WriteLine (message); }
		public static void LogWarning (object message) { Console.Out.WriteLine (message); }
		public static void LogError (object message) { Console.Out.WriteLine (message); }
		public static void LogException (Exception e) { Console.Out.WriteLine ("Exception: " + e); }
	}
}
