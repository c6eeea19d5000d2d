/*
 * Shows a modal popup centred in front of a GUI camera, finding the camera by name when none is
 * assigned. It then plays the open animation and an optional sound. Pressing OK can send a message
 * to a delegate object and close the popup. Closing plays a dismiss animation and then moves the
 * popup 1000 units off on each axis once that animation's length has passed.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Simple popup with a modal window and all input blocked until ok button is pressed
/// </summary>

public class Popup1ButtonController : MonoBehaviour {
	public Camera guiCamera;
	public string guiCameraName;
	
	public SpriteText messageText;
	public UIButton okButton;
	
	public AudioClip openSound;
	
	public GameObject okDelegate;
	public string okMethodToCall;
	
	public bool playOpenSound = true;
	public bool closeOnOkPressed = true;
	public bool debugging = false;
	public bool animateOpenAndClose = true;

	/// <summary>
	/// Shared across all popups; Open raises it (and lowers it again when no camera is found), and Close lowers it.
	/// </summary>
	public static int openPopupCount = 0;
	
	public void Open() {
		if (debugging) {
			Debug.Log("Opening popup!");
		}
		openPopupCount++;

		if (!guiCamera) {
			GameObject cameraObj = GameObject.Find(guiCameraName);	
			
			if (cameraObj) {
				guiCamera = cameraObj.GetComponent<Camera>();
			} else {
				Debug.LogWarning("Cannot open popup, camera '" + guiCameraName + "' not found!");
				openPopupCount--;
				return;
			}
		}
		
		// Viewport point (0.5, 0.5) is the screen centre, placed 50 units in front of the camera.
		transform.position = guiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 50f));

		PlayOpenAnimation();
		
		if (audio != null && playOpenSound) {
			audio.PlayOneShot(openSound);
		}
	}

	void PlayOpenAnimation() {
		AnimationState openAnimState = animation["OpenPopup"];
		
		if (!animateOpenAndClose) {
			// Starting the clip at its end shows the opened state at once instead of animating it.
			openAnimState.time = openAnimState.length;
		}
		
		animation.Play("OpenPopup");
		// Cancels a pending move-away from an earlier Close, so reopening during the dismiss delay
		// keeps the popup on screen.
		StopCoroutine("MovePopup");
	}
	
	public void Open(String message) {
		messageText.Text = message;
		Open();
	}
	
	public void OkButtonPressed() {
		if (debugging) {
			Debug.Log("Ok Button Pressed!");
		}
		
		if (okDelegate) {
			// SendMessage calls the named method on the delegate object's components; with no
			// delegate set, the call is skipped.
			okDelegate.SendMessage(okMethodToCall);
		}
		
		if (closeOnOkPressed) {
			Close();
		}
	}
	
	public void Close() {
		// Decrements without checking, so each Close must pair with an Open that succeeded or the
		// shared count drifts.
		openPopupCount--;
		
		if (debugging) {
			Debug.Log("Popup closed!");
		}

		animation.Play("DismissPopup");
		if (animateOpenAndClose) {
			// Starting by name is what lets StopCoroutine("MovePopup") in PlayOpenAnimation cancel
			// this coroutine.
			StartCoroutine("MovePopup", animation["DismissPopup"].length);
		} else {
			StartCoroutine("MovePopup", 0.0f);
		}
	}

	IEnumerator MovePopup(float delay) {
		if (delay > 0.0f) {
			yield return new WaitForSeconds(delay);
		}

		// Translate is relative, so the popup ends up offset from where it was; Open brings it
		// back by setting the position outright.
		transform.Translate(new Vector3(1000, 1000, 1000));
	}

	public void ShowOkButton() {
		okButton.gameObject.SetActive(true);
	}
	
	public void HideOkButton() {
		okButton.gameObject.SetActive(false);
	}

	public void Reset()
	{
		ShowOkButton();
	}
}
