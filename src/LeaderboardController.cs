/*
 * Shows the online leaderboard in a scroll list. Either radio button starts RefreshScores, which
 * clears the list, shows the loading text and asks for leaderboard 0. ScoreListDelegate then fills
 * the list with rows or error messages. The player's own row carries an edit button that starts
 * the rename flow: popup, server request, then a reload of scores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour
{	
	public UIScrollList scoreScroller;			//the parent scroller
	public UIRadioBtn myScoreButton;				//radio button for the 'my score' page
	public UIRadioBtn topTenButton;				//radio button for the 'top ten' page
	public SpriteText loadingText;
	public PopupTextEntryController nameChangePopup;
	
	public GameObject scorePrefab;				//the score prefab
	public GameObject ownScorePrefab;			//own score prefab
	
	private bool isOnscreen = false;
	
	private enum ScoreMode
	{
		None,
		MyScore,
		TopTen		
	}
	
	private ScoreMode scoreMode = ScoreMode.MyScore;
	
	void Start()
	{
		myScoreButton.SetValueChangedDelegate(RadioButtonChangedDelegate);
		topTenButton.SetValueChangedDelegate(RadioButtonChangedDelegate);
	}
	
	/// <summary>
	/// Both radio buttons share this handler, so switching page always reloads from the server.
	/// </summary>
	public void RadioButtonChangedDelegate(IUIObject obj)
	{
		loadingText.gameObject.SetActive(true);
		RefreshScores();
	}
	
	private void AddErrorMessage(string error)
	{
		GameObject messageObject = new GameObject("ErrorMessage");
		UIListItem item = messageObject.AddComponent<UIListItem>();
		item.Text = " ";
		item.TextObj.SetCharacterSize(8);
		item.TextObj.multiline = true;
		// The width is capped at the list's visible width so a long error wraps onto several
		// lines.
		item.TextObj.maxWidth = scoreScroller.viewableArea.x;
		item.Text = error;
		scoreScroller.AddItem(messageObject);
	}
	
	private void AddScore(GA_Score score)
	{
		GameObject listObj;
		if (score.isOwnScore)
		{
			listObj = Instantiate(ownScorePrefab) as GameObject;
			LeaderboardOwnScoreItemController controller = listObj.GetComponent<LeaderboardOwnScoreItemController>();
			controller.editButton.AddValueChangedDelegate(NameChangeButtonPressed);
		}
		else
		{
			listObj = Instantiate(scorePrefab) as GameObject;
		}
		LeaderboardScoreItemController row = listObj.GetComponent<LeaderboardScoreItemController>();
		// A row reads as rank, dot, name, for example "3. Rider". The score is formatted by
		// leaderboard 0, the same board RefreshScores asks for.
		row.nameText.Text = score.rank + ". " + score.name;
		row.scoreText.Text = GameAnywhere.leaderboards[0].FormatScore(score.score);
		scoreScroller.AddItem(listObj);
	}
	
	//refreshes the displayed scores to their current settings
	public void RefreshScores()
	{
		scoreScroller.ClearList(true);
		loadingText.gameObject.SetActive(true);
		// The top ten button's value picks the page: true asks for the top ten, false for the
		// player's own scores.
		GameAnywhere.RetrieveScores(0, topTenButton.Value, ScoreListDelegate);
	}
	
	public void ScoreListDelegate(List<GA_Score> scores, List<string> errors)
	{
		loadingText.gameObject.SetActive(false);
		scoreScroller.ClearList(true);
		// When an error list is present, the scores are ignored even if some came back.
		if (errors != null)
		{
			foreach (string error in errors)
				AddErrorMessage(error);
		}
		else if (scores != null)
		{
			foreach (GA_Score score in scores)
				AddScore(score);
		}
	}
	
	private void SetScoreMode(ScoreMode newMode)
	{
		switch (newMode)
		{
			case ScoreMode.MyScore:
					myScoreButton.Value = true;
					break;
			case ScoreMode.TopTen:
					topTenButton.Value = true;
					break;
		}
	}
	
	/// <summary>
	/// When the board is up, the dismiss clip plays in full before the reload and the show clip
	/// start.
	/// </summary>
	private IEnumerator ChangeLeaderboard()
	{
		if (isOnscreen)
		{
			animation.Play("LeaderboardDismiss");
			yield return new WaitForSeconds(animation["LeaderboardDismiss"].length);
			isOnscreen = false;
		}
		
		RefreshScores();
		
		animation.Play("LeaderboardShow");
		isOnscreen = true;
	}
	
	// Name change delegates
	private void NameChangeButtonPressed(IUIObject obj)
	{
		nameChangePopup.Reset();
		nameChangePopup.messageText.Text = "Change Name To:";
		// The popup gets this object and the method name, so NameChanged must keep that name to be
		// called on OK.
		nameChangePopup.okDelegate = gameObject;
		nameChangePopup.okMethodToCall = "NameChanged";
		// The popup stays open after OK so it can show progress and then the result.
		nameChangePopup.closeOnOkPressed = false;
		nameChangePopup.Open();
	}
	
	private void NameChanged()
	{
		nameChangePopup.HideAllButtons();
		nameChangePopup.HideTextbox();
		nameChangePopup.messageText.Text = "Changing Name...";
		GameAnywhere.SetAnonymousName(nameChangePopup.textBox.Text, AnonymousNameChangeDelegate);
	}
	
	public void AnonymousNameChangeDelegate(string newName, bool success)
	{
		if (success)
		{
			nameChangePopup.Close();
			// The score cache is cleared before the reload, so the new name appears instead of
			// cached rows.
			GameAnywhere.ClearScoreCache();
			RefreshScores();
		}
		else
		{
			nameChangePopup.messageText.Text = "Could not contact server, check internet connection.";
			nameChangePopup.ShowOkButton();
			// On failure the popup has no callback left, and its OK button just closes it.
			nameChangePopup.closeOnOkPressed = true;
			nameChangePopup.okDelegate = null;
		}
	}
}
