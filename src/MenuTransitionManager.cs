using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named menu screen: an EZGUI panel that BringIn shows and Dismiss hides.
/// </summary>
[System.Serializable]
public class PanelState {
	public string name;
	public UIPanel panel;
	
	public void Show() {
		panel.BringIn();
	}
	
	public void Hide() {
		panel.Dismiss();
	}
}

/// <summary>
/// Switches between the named menu panels. The first panel is the current one at the start; OpenMenu
/// hides the current panel, shows the named one and remembers the one it left, and GoBack returns
/// to it. Every change is reported through MenuChangedEvent.
/// </summary>
public class MenuTransitionManager : MonoBehaviour {
	public PanelState[] panels;
	
	public delegate void MenuChangedDelegate(PanelState newMenu);
	public event MenuChangedDelegate MenuChangedEvent;
	
	public string currentMenu = string.Empty;
	
	private List<string> history = new List<string>();
	
	public int historyLength {
		get { return history.Count; }
	}
	
	void Awake() {
		if (currentMenu == string.Empty && panels != null && panels.Length > 0) {
			currentMenu = panels[0].name;
		}
	}
	
	// The panels are shown in the editor so their scripts set up; once they have, only the current one stays.
	void Start() {
		foreach (PanelState state in panels) if (state.name != currentMenu) state.Hide();
	}
	
	public void OpenMenu(string name) {
		if (FindPanel(name) == null) {
			Debug.LogError("MenuTransitionManager: no menu named '" + name + "'");
			return;
		}
		if (name == currentMenu) return;
		
		history.Add(currentMenu);
		ChangeTo(name);
	}
	
	/// <summary>
	/// Returns to the menu opened before the current one; with no history it stays.
	/// </summary>
	public void GoBack() {
		if (history.Count == 0) return;
		
		string previous = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		ChangeTo(previous);
	}
	
	private void ChangeTo(string name) {
		PanelState current = FindPanel(currentMenu);
		PanelState next = FindPanel(name);
		if (current != null) current.Hide();
		if (next != null) next.Show();
		currentMenu = name;
		if (MenuChangedEvent != null) MenuChangedEvent(next);
	}
	
	private PanelState FindPanel(string name) {
		if (panels == null) return null;
		foreach (PanelState state in panels) {
			if (state.name == name) return state;
		}
		return null;
	}
}
