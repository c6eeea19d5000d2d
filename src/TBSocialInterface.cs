using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sharing through the social plug-ins: a tweet is shown in the tweet popup for editing and posted
/// on its OK; a Facebook post goes to the player's feed, signing in first when there is no session.
/// </summary>
public static class TBSocialInterface
{
	/// <summary>
	/// Opens the tweet popup with the text; its OK (ConfirmSend) posts the edited text. The tweet
	/// carries only the text, not the image.
	/// </summary>
	public static void PostToTwitter(string text, string image)
	{
		PopupTwitterController popup = PopupTwitterController.instance;
		if (popup == null)
		{
			Debug.LogWarning("TBSocialInterface: no tweet popup to open.");
			return;
		}
		PopupTwitterController.StaticOpen(text);
		// Setting the text from code fires no value-changed delegate, so the count is shown here.
		popup.charsLeftText.Text = "(" + (140 - text.Length) + ")";
	}

	public static void ConfirmTwitterPost(string text)
	{
		if (!TwitterAndroid.isLoggedIn())
			TwitterAndroid.login();
		TwitterAndroid.postUpdate(text);
	}

	public static void PostToFacebook(Dictionary<string, string> fields)
	{
		if (!FacebookAndroid.isSessionValid())
			FacebookAndroid.login();
		FacebookAndroid.postToFeed(fields);
	}
}
