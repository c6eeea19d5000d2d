using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects debug lines into three priority columns and draws them in a GUI window while isActive
/// is set. QDebug forwards lines here after Start registers this component, and the rect returned
/// by GUI.Window is stored back into drawRect.
/// </summary>
public class QDebugGUI : MonoBehaviour {
	
	public bool isActive = true;
	
	public Rect drawRect = new Rect(0,0,320,320);
	
	public int maxLines = 8;
	
	List<string> stringArray0 = new List<string>();
	List<string> stringArray1 = new List<string>();
	List<string> stringArray2 = new List<string>();
	
	/// <summary>
	/// Priorities 0, 1 and 2 choose a column, and any other value falls into column 0.
	/// </summary>
	public void AddLine(string debugString, int priority)
	{
		switch(priority)
		{
		case 0:
			stringArray0.Add(debugString);
			break;
		case 1:
			stringArray1.Add(debugString);
			break;
		case 2:
			stringArray2.Add(debugString);
			break;
		default:
			stringArray0.Add(debugString);
			break;
		}
		
		
		// Each column is trimmed to maxLines, oldest first.
		if(stringArray0.Count > maxLines)
		{
			stringArray0.RemoveAt(0);		
		}
		// Each call adds one line, so a single removal keeps every column within maxLines as long
		// as maxLines stays unchanged.
		if(stringArray1.Count > maxLines) stringArray1.RemoveAt(0);
		if(stringArray2.Count > maxLines) stringArray2.RemoveAt(0);
	}
	
	
	void Start () {
		// isActive is read once here, so later changes alter drawing but not whether QDebug
		// forwards lines.
		QDebug.RegisterGUI(this,isActive);
	}
	
	
	void OnGUI()
	{
		if(isActive)
		{
			drawRect = GUI.Window(0,drawRect,DebugWindow,"QDebug");
		}
	}
	
	/// <summary>
	/// Lays out the three columns side by side, with priority 0 on the left.
	/// </summary>
	void DebugWindow(int windowID) {
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		
		
		foreach(string debugString in stringArray0)
		{
			GUILayout.Label(debugString);	
		}
		
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		
		foreach(string debugString in stringArray1)
		{
			GUILayout.Label(debugString);	
		}
		
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		
		foreach(string debugString in stringArray2)
		{
			GUILayout.Label(debugString);	
		}
		
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
}
