/*
 * Adds a cancel button to the basic popup, with its own delegate message and close option. The OK
 * button sits at local x 25 while cancel is shown and at x 0 when cancel is hidden.
 */
using UnityEngine;

public class Popup2ButtonController : Popup1ButtonController {
	public UIButton cancelButton;
	
	public GameObject cancelDelegate;
	public string cancelMethodToCall;
	
	public bool closeOnCancelPressed = true;
	
	/// <summary>
	/// Read by PositionOkButton, and kept in step with the cancel button by ShowCancelButton and
	/// HideCancelButton.
	/// </summary>
	private bool cancelButtonVisible = true;

	public void CancelButtonPressed() {
		if (debugging) {
			Debug.Log("Cancel button pressed!");
		}
		
		if (cancelDelegate) {
			cancelDelegate.SendMessage(cancelMethodToCall);
		}
		
		if (closeOnCancelPressed) {
			Close();
		}
	}
	
	void PositionOkButton() {
		if (cancelButtonVisible) {
			okButton.transform.localPosition = new Vector3(25, okButton.transform.localPosition.y, okButton.transform.localPosition.z);
		} else {
			okButton.transform.localPosition = new Vector3(0, okButton.transform.localPosition.y, okButton.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Declared with new, so it runs only through a reference typed as this class or a subclass. A
	/// Popup1ButtonController reference gets the base version, which does not reposition the
	/// button.
	/// </summary>
	new public void ShowOkButton() {
		okButton.gameObject.SetActive(true);
		PositionOkButton();
	}
	
	public void ShowCancelButton() {
		cancelButtonVisible = true;
		cancelButton.gameObject.SetActive(true);
		PositionOkButton();
	}
	
	public void HideCancelButton() {
		cancelButtonVisible = false;
		cancelButton.gameObject.SetActive(false);
		PositionOkButton();
	}
	
	public void ShowAllButtons() {
		// Uses the base version without repositioning, because ShowCancelButton positions the OK
		// button right after.
		base.ShowOkButton();
		ShowCancelButton();
	}

	public void HideAllButtons() {
		HideOkButton();
		HideCancelButton();
	}

	new public void Reset()
	{
		ShowAllButtons();
	}
}
