/*
 * Front for on-screen debug logging: Log discards every line until QDebugGUI registers with
 * debugging enabled.
 */
using UnityEngine;

public static class QDebug  {
	
	private static QDebugGUI localGUI;
	
	private static bool isDebugging = false;
	
	public static void RegisterGUI( QDebugGUI theGUI, bool debugActive)
	{
		isDebugging = debugActive;
		localGUI = theGUI;
	}

	public static void Log( string debugString = "Empty QDebug Log", int priority = 0)
	{
		if(!isDebugging)
		{
			return;
		}
		localGUI.AddLine(debugString,priority);
	}
}
