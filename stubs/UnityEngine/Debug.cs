// Stand-in for the Unity engine's Debug (UnityEngine): each message is one line on EngineHost.Out
// (warnings start "Warning: ", errors "Error: ", script exceptions "Exception: ").
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { LogException(e, null); }
		public static void LogException(Exception e, Object context)
		{
			string at = "";
			if (e.StackTrace != null)
			{
				string first = e.StackTrace.Split('\n')[0].Trim();
				if (first.StartsWith("at ")) at = " (" + first + ")";
			}
			Write("Exception: ", e.GetType().Name + ": " + e.Message + at);
		}

		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			text = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
			lock (EngineHost.Out) EngineHost.Out.WriteLine(prefix + text);
		}
	}
}
