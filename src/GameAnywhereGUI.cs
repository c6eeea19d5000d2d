/*
 * Draws a leaderboard window with Unity's immediate-mode GUI. The private state field decides what
 * OnGUI draws: None draws nothing, Default shows a name prompt, and Scores shows leaderboard tabs,
 * a My score/Top 10 toggle and the score rows. OpenHighScores deactivates the configured objects
 * and enters Scores. HideGUI reactivates those objects and returns to None. Score rows arrive
 * through a callback given to GameAnywhere.RetrieveScores, which replaces the scores list and sets
 * errored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameAnywhereGUI : MonoBehaviour {

	// Typical usage would be to create an object (empty game object is fine), and then attach this script to it.

	public string gameDisplayName = "Drankenstein: Ridin' Fresh";
	
	public bool onMainMenu;
	
	public GUISkin guiSkin;
	
	public GameObject gameController;
	
	public GameObject[] DeactivateWhileAnnouncing;
	
	/// <summary>
	/// Starts at None, so nothing is drawn until OpenHighScores or GameOver switches the state.
	/// </summary>
	private WindowState state = WindowState.None;
	private Rect windowRect = new Rect(20, 20, 120, 50);
	
	public int leaderboardSelected;
	public int viewingTypeSelected;
	public string errorMessage = "Problem connecting to server.";
	public bool errored;
	
	private String nameString = String.Empty;
	
	// The frame in which Escape closed the window; OnGUI runs more than once a frame.
	private int closedFrame = -1;
	
	
	/// <summary>
	/// This initializer reads the screen size once, when the component is constructed, so a later
	/// resolution change does not move the scaling pivot.
	/// </summary>
	private Vector2 pivotPoint = new Vector2(Screen.width/2, Screen.height/2);
	
	
	private Vector2 scale = new Vector2(1, 1);
	
	public List<GA_Score> scores = new List<GA_Score>();
	
	private string talkingToServerString = "Connecting to server...";
	
	void Start () {
		
		// Scales the GUI uniformly by screen height, with 480 pixels as 1:1. For example, a
		// 960-pixel-tall screen gives a scale of 2 around the screen centre.
		float heightratio = (float)Screen.height / 480.0f;
		Debug.Log("scale " + heightratio);
		scale = new Vector2(heightratio, heightratio);
		
		// A 500x480 window in unscaled GUI coordinates, centred on the screen; ScaleAroundPivot in
		// OnGUI then enlarges it around that same centre.
		windowRect = new Rect(Screen.width / 2 - 250, Screen.height / 2 - 240, 500, 480);
		
		// Requests the leaderboard list early, because OpenHighScores ignores calls until
		// GameAnywhere.leaderboards holds at least one entry.
		GameAnywhere.RetrieveLeaderboardList(null);
	}
	
	
	public void OpenHighScores() {
		if (GameAnywhere.leaderboards.Count > 0) {
			
			for (int i = 0; i < DeactivateWhileAnnouncing.Length; i++) {
				DeactivateWhileAnnouncing[i].SetActive(false);
			}
			
			OpenScoreGUI();
		}
	}
	
	private void GameOver() {
		// With no stored player name, the name prompt opens first, and its buttons forward
		// GameOver to the controller afterwards. With a name, the window closes and GameOver is
		// sent at once.
		if (GameAnywhere.PlayerName == string.Empty) {
			state = WindowState.Default;
		}
		else {
			HideGUI();
			gameController.SendMessage("GameOver");
		}
	}
	
	
	private void HideGUI() {
		for (int i = 0; i < DeactivateWhileAnnouncing.Length; i++) {
			DeactivateWhileAnnouncing[i].SetActive(true);
		}
		
		state = WindowState.None;
	}
	
	void OnGUI () {
		// While the window is closed, Escape on the main menu quits the application, except in the
		// frame where Escape has just closed the window.
		if (state == WindowState.None) {
			
			if (onMainMenu && Input.GetKeyDown(KeyCode.Escape) && Time.frameCount != closedFrame) {
				Application.Quit();
			}
			
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			closedFrame = Time.frameCount;
			HideGUI();
			return;
		}
		
		
		// ScaleAroundPivot changes GUI.matrix, so it must come before GUI.Window for the window to
		// be drawn scaled.
		GUIUtility.ScaleAroundPivot(scale, pivotPoint);
		
		
		GUI.skin = guiSkin;
		windowRect = GUI.Window(0, windowRect, GameAnywhereWindow, gameDisplayName);
		
	}
	
	private void OpenScoreGUI() {
		state = WindowState.Scores;
		ShowScores();
	}
	
	private void ShowScores() {
		// Clearing the list first makes the window show "Downloading scores..." until the callback
		// fires. The bool argument is true for Top 10 (viewingTypeSelected 1). The callback sets
		// errored whenever an error list is passed, and keeps the empty list when no rows come
		// back.
		scores = new List<GA_Score>();
		GameAnywhere.RetrieveScores(leaderboardSelected, viewingTypeSelected == 1, delegate(List<GA_Score> rows, List<string> errors) { errored = errors != null; if (rows != null) scores = rows; });
	}
	
	private void GameAnywhereWindow(int windowID) {
		
		
		switch (state) {
			case WindowState.Default:
				GUILayout.Label(gameDisplayName + " supports online leaderboards!");
				GUILayout.Label("Enter the name you'd like to use on the high scores!");
				
				GUILayout.BeginHorizontal();
				
				nameString = GUILayout.TextField(nameString);
				
				if (GUILayout.Button("Use this name")) {
					// The typed text becomes the anonymous name. GameOver is sent only when a
					// controller is assigned, because Unity's object check treats an unassigned
					// reference as false.
					GameAnywhere.SetAnonymousName(nameString, null);
					HideGUI();
					
					if (gameController) {
						gameController.SendMessage("GameOver");
					}
				}
				
				GUILayout.EndHorizontal();
				
				GUILayout.Space(30);
				
				if (GUILayout.Button("Don't set name")) {
					HideGUI();
					
					if (gameController) {
						gameController.SendMessage("GameOver");
					}
				}
				
				break;
			
			case WindowState.Scores:
				if (GUI.Button(new Rect(0, 0, 60, 60), "Back")) {
					HideGUI();
				}
				
				
				if (GUI.Button(new Rect(375, 0, 125, 60), "Account")) {
					// Pre-fills the text field with the current name and switches to the name
					// prompt; either of its buttons then closes the window and sends GameOver.
					nameString = GameAnywhere.PlayerName;
					state = WindowState.Default;
				}
				
				GUILayout.Space(25);	
				
				GUILayout.BeginHorizontal();
				for (int i = 0; i < GameAnywhere.leaderboards.Count; i++) {
					
					// The selected leaderboard is drawn as a plain label. Every other one is a
					// button that changes the selection and fetches its scores again.
					if (i == leaderboardSelected) {
						GUILayout.Label(GameAnywhere.leaderboards[i].displayName);
					
					}
					else {
						if (GUILayout.Button(GameAnywhere.leaderboards[i].displayName)) {
							leaderboardSelected = i;
							ShowScores();
						}
					}
				}
				GUILayout.EndHorizontal();
				
				GUILayout.Space(10);
				
				GUILayout.BeginHorizontal();
				if (viewingTypeSelected == 0) {
					GUILayout.Label("My score");
				
					if (GUILayout.Button("Top 10")) {
						viewingTypeSelected = 1;
						ShowScores();
					}
				}
				else {
					if (GUILayout.Button("My score")) {
						viewingTypeSelected = 0;
						ShowScores();
					}	
				
					GUILayout.Label("Top 10");
				}
				GUILayout.EndHorizontal();	
				
				GUILayout.Space(10);
				
				
				if (scores.Count < 1) {
					if (errored) {
						GUILayout.Label(errorMessage);
					}
					else {
						GUILayout.Label("Downloading scores...");
					}
				}
				else {
					for (int i = 0; i < scores.Count; i++) {
						GUILayout.BeginHorizontal("box");
						
						// Highlights rows that match either the stored name or the "Player " +
						// DeviceID form, using the skin's HighlightName style.
						if (scores[i].name == GameAnywhere.PlayerName || scores[i].name == "Player " + GameAnywhere.DeviceID) {
							GUILayout.Label(scores[i].rank + ". " + scores[i].name, "HighlightName");
						}
						else {
							GUILayout.Label(scores[i].rank + ". " + scores[i].name);
						}
						
						// The numeric format string is the leaderboard's format followed by its
						// decimals count. For example, format "F" with decimals 2 would give "F2".
						string decimalString = GameAnywhere.leaderboards[leaderboardSelected].format + GameAnywhere.leaderboards[leaderboardSelected].decimals;
						
						float scoreToDisplay = scores[i].score;
						// The raw score is divided by 10 to the power of decimals. For example,
						// 1234 with decimals 2 gives 12.34.
						float divisor = Mathf.Pow(10, GameAnywhere.leaderboards[leaderboardSelected].decimals);
						scoreToDisplay /= divisor;
						
						// The singular unit is chosen by testing the raw score before this
						// division.
						if (scores[i].score == 1) {
							GUILayout.Label(scoreToDisplay.ToString(decimalString) + " " + GameAnywhere.leaderboards[leaderboardSelected].unitSingle, "RightJust");
						}
						else {
							GUILayout.Label(scoreToDisplay.ToString(decimalString) + " " + GameAnywhere.leaderboards[leaderboardSelected].unitPlural, "RightJust");	
						}
						
						GUILayout.EndHorizontal();
					}
				}
				
				
				break;				
			
			case WindowState.TalkingToServer:
				GUILayout.Label(talkingToServerString);
				break;
			
			case WindowState.None:
				break;
		}
	}
}
