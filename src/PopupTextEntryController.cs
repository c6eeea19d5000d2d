/*
 * Adds a text field to the two-button popup. Open sets its starting text, committing the field
 * acts like pressing OK, and Reset restores the buttons and clears the text.
 */
using UnityEngine;

public class PopupTextEntryController : Popup2ButtonController {

	public UITextField textBox;
	
	/// <summary>
	/// Protected so PopupTwitterController's Start can call it before adding its own delegate.
	/// </summary>
	protected void Start () {
		textBox.AddCommitDelegate(TextCommitDelegate);
	}
	
	public void Open(string message, string defaultText) {
		textBox.Text = defaultText;
		
		Open(message);
	}
	
	void TextCommitDelegate(IKeyFocusable control) {
		OkButtonPressed();
	}
	
	public void HideTextbox() {
		textBox.gameObject.SetActive(false);
	}
	
	public void ShowTextbox() {
		textBox.gameObject.SetActive(true);
	}

	new public void Reset()
	{
		base.Reset();
		textBox.gameObject.SetActive(true);
		textBox.Text = string.Empty;
	}
}
