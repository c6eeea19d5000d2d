/*
 * Text-entry popup for composing a post. StaticOpen opens the instance registered in Start with a
 * prompt, so Start must have run first. Each edit shows 140 minus the text length, so 150
 * characters shows (-10).
 */
using UnityEngine;

public class PopupTwitterController : PopupTextEntryController {

	public SpriteText charsLeftText;
	
	public static PopupTwitterController instance;
	
	// Use this for initialization
	new void Start () {
		base.Start();
		textBox.AddValueChangedDelegate(TextChanged);
		instance = this;	 
	}

	void ConfirmSend()
	{
		TBSocialInterface.ConfirmTwitterPost(textBox.Text);
	}
	
	public static void StaticOpen(string defaultTweet) {
		instance.Open("Enter Tweet:", defaultTweet);	
	}
	
	void TextChanged(IUIObject obj) {
		charsLeftText.Text = "(" + (140 - textBox.text.Length) + ")";
	}
}
