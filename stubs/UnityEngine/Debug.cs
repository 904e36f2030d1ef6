// Part of the engine stand-in: the console log, written to standard error with the frame number.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Console.Error.WriteLine("[frame " + Host.Frame + "] " + kind + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context is ignored; in Unity it marks the object to select from the console.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void LogError(object message, Object context) { Write("error: ", message); }
		public static void LogException(Exception exception) { Write("exception: ", exception); }
	}
}
